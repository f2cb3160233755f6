using System;
using System.Collections.Generic;

/// <summary>
/// Everything the game saves, written whole to Data.bin by SaveHelper.
/// </summary>
[Serializable]
public class Data
{
    public List<LevelData> Levels = new List<LevelData>();
    public List<SkinData> Skins = new List<SkinData>();
    /// <summary>
    /// Ids of the chests already opened.
    /// </summary>
    public List<int> Chests = new List<int>();
    public int Coins;
    public int СurrentLevelId;
    public int CurrentSkinId;
    public int NextLevelId;
    public bool Music = true;
    public bool Sound = true;
    public bool Blood = true;

    public LevelData FindLevelDataById(int id)
    {
        foreach (var level in Levels)
        {
            if (level.Id == id)
                return level;
        }

        return null;
    }

    public SkinData FindSkinDataById(int id)
    {
        foreach (var skin in Skins)
        {
            if (skin.Id == id)
                return skin;
        }

        return null;
    }

    public bool FindChestDataById(int id)
    {
        return Chests.Contains(id);
    }
}
