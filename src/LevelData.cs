using System;

/// <summary>
/// A level the player has opened, as saved.
/// </summary>
[Serializable]
public class LevelData
{
    public int Id;
    public int Diamonds;
}
