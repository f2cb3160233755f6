using System;

/// <summary>
/// A skin the player has unlocked, as saved.
/// </summary>
[Serializable]
public class SkinData
{
    public int Id;
}
