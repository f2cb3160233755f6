/// <summary>
/// Five directions, with None first as the default zero value.
/// </summary>
public enum Direction
{
	None,Left, Right, Up, Down
}
