using System;

/// <summary>
/// A level of the game as the scene lists it: its id, the scene to load and the panel's label.
/// </summary>
[Serializable]
public class LevelViewData
{
    public int Id;
    public string Scene;
    public string Text;
}
