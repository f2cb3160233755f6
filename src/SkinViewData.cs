using UnityEngine;

/// <summary>
/// A skin as the scene lists it. Its name is the Spine skin's name.
/// </summary>
public class SkinViewData : ScriptableObject
{
    public int Id;
    public int Price;
    public Sprite Sprite;

    public string GetName()
    {
        return name;
    }
}
