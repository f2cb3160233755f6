/*
 * Keeps the player's saved progress (coins, opened levels, owned skins, chests, settings) and
 * inspector catalogues of levels and skins, and exposes them as static calls on the singleton
 * Instance. Awake loads the save with the inspector Data as fallback. Changes stay in memory until
 * Save is called, which LevelHelper does after a level is completed. Level order comes from the
 * _levels array. Session time is reported to Flurry on pause and quit.
 */
using System;
using System.Collections.Generic;
using DialogSystem;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : ISSingleton<GameManager>
{
    /// <summary>
    /// Inspector defaults for the save. Awake replaces them with the loaded save, or keeps them
    /// when no save file exists.
    /// </summary>
    [SerializeField]
    Data data;
    /// <summary>
    /// Per-session counters outside Data, so Save never writes them. LevelHelper zeroes both when a
    /// level loads.
    /// </summary>
    [SerializeField]
    int dieCount;
    [SerializeField]
    int coinCount;

    /// <summary>
    /// Ordered catalogue: the next level is the entry after the current one in this array, not the
    /// next id number.
    /// </summary>
    [SerializeField]
    LevelViewData[] _levels;

    [SerializeField]
    SkinViewData[] _skins;
    

    const string SaveFileName = "Data.bin";

    DateTime start;

    /// <summary>
    /// Catalogue size minus owned entries. For example, 8 skins with 3 owned gives 5.
    /// </summary>
    public static int FreeSkins
    {
        get
        {
            return Instance._skins.Length - Instance.data.Skins.Count;
        }
    }

    public static Data Data
    {
        get
        {
            return Instance.data;
        }
    }

    /// <summary>
    /// Finds the current level in _levels and returns the id of the entry after it, or -1 when the
    /// current level is last or absent. With ids {1, 4, 7}, current 4 gives 7 and current 7 gives
    /// -1. The loop doesn't stop at a match, so a later duplicate of the current id decides the
    /// result.
    /// </summary>
    public static int GetNextLevelId()
    {
        int result = -1;

        for (int i = 0; i < Instance._levels.Length; i++)
        {
            if (Instance._levels[i].Id != GetCurrentLevel())
                continue;

            if (i + 1 >= Instance._levels.Length)
            {
                return result;
            }

            result = Instance._levels[i + 1].Id;
            
        }

        return result;
    }

    /// <summary>
    /// Same walk as GetNextLevelId, but it opens the next level instead of returning its id. If the
    /// current level is last, nothing opens. If the current id is absent, levelId stays 0 and
    /// OpenLevel(0) runs.
    /// </summary>
    public static void OpenNextLevel()
    {
		int levelId = 0;

        for (int i = 0; i < Instance._levels.Length; i++)
        {
			if (Instance._levels[i].Id != GetCurrentLevel())
				continue;

			if (i + 1 >= Instance._levels.Length)
			{
			    return;
			}

			levelId = Instance._levels[i + 1].Id;
        }

        OpenLevel(levelId);
    }   

    public static void OpenChest(int id)
    {
        var chest = FindChestDataById(id);

        if (chest)
            return;

        Instance.data.Chests.Add(id);
    }

    /// <summary>
    /// Fails with no change when coins are short; otherwise it deducts the catalogue price and
    /// records ownership. skinId must be in _skins, because the lookup result is used directly.
    /// </summary>
    public static bool OpenSkin(int skinId)
    {
        var skinView = FindSkinViewDataById(skinId);

        if (Instance.data.Coins < skinView.Price)
            return false;

        Instance.data.Coins -= skinView.Price;
        Instance.data.Skins.Add(new SkinData { Id = skinId });

        return true;
    }

    /// <summary>
    /// Adds a zero-diamond entry only for a level with no entry yet, so reopening a level keeps its
    /// diamond record.
    /// </summary>
    public static void OpenLevel(int levelId)
    {
        var level = FindLevelDataById(levelId);

        if (level != null)
            return;

        print("Уровень уникален. Открываю!");

        level = new LevelData() { Id = levelId, Diamonds = 0 };

        Instance.data.Levels.Add(level);

        print("Уровень открыт!");
    }

    /// <summary>
    /// Keeps the best result: stored 2 with a new 3 becomes 3, while a new 1 leaves 2. The level
    /// must already be opened, since the lookup result is used without a null check.
    /// </summary>
    public static void UpdateLevel(int levelId, int diamonds)
    {
        var level = Instance.data.FindLevelDataById(levelId);
    
        if (level.Diamonds < diamonds)
        {
            level.Diamonds = diamonds;
        }        
    }

    /// <summary>
    /// Collects catalogue skins whose id isn't owned, picks one uniformly and records it without
    /// charging coins. Callers need FreeSkins above zero, because the index is drawn from that
    /// unowned list.
    /// </summary>
    public static SkinViewData OpenRandomSkin()
    {
        var skins = new List<SkinViewData>();

        foreach (var skinView in Instance._skins)
        {
            bool noUnique = false;

            foreach (var skinData in Instance.data.Skins)
            {
                if (skinView.Id != skinData.Id)
                    continue;

                noUnique = true;
                break;
            }

            if (!noUnique)
                skins.Add(skinView);
        }

        var rndSkin = skins[UnityEngine.Random.Range(0, skins.Count)];

        Instance.data.Skins.Add(new SkinData { Id = rndSkin.Id });

        return rndSkin;
    }

    public static SkinData FindSkinDataById(int skinId)
    {
        return Instance.data.FindSkinDataById(skinId);
    }

    public static LevelData FindLevelDataById(int levelId)
    {
        return Instance.data.FindLevelDataById(levelId);
    }

    public static bool FindChestDataById(int id)
    {
        return Instance.data.FindChestDataById(id);
    }

    public static SkinViewData FindSkinViewDataById(int skinId)
    {
        SkinViewData result = null;

        foreach (var skin in Instance._skins)
        {
            if (skin.Id != skinId)
                continue;

            result = skin;
            break;
        }

        return result;
    }

    public static LevelViewData FindLevelViewDataById(int levelId)
    {
        foreach (LevelViewData levelView in Instance._levels)
        {
            if (levelView.Id != levelId)
                continue;

            return levelView;
        }

        return null;
    }
	
	public static int GetCoins()
	{
		return Instance.data.Coins;
	}
	
	public static LevelViewData[] GetLevels()
	{
		return Instance._levels;
	}
	
	public static SkinViewData[] GetSkins()
	{
		return Instance._skins;
	}

    public static int GetCurrentLevel()
    {
        return Instance.data.СurrentLevelId;
    }

    public static void SetCurrentSkin(int skinId)
    {
        Instance.data.CurrentSkinId = skinId;
    }

    public static int GetCurrentSkin()
    {
        return Instance.data.CurrentSkinId;
    }

    public static void SetCurrentLevel(int levelId)
    {
        Instance.data.СurrentLevelId = levelId;
    }

    /// <summary>
    /// With no save file, savedData is the inspector object itself and the loop adds nothing.
    /// Otherwise, each inspector level missing from the save gets an id-only entry, so levels
    /// listed in the defaults count as opened even for older save files.
    /// </summary>
    void Awake()
	{
        start = DateTime.Now;

        var savedData = SaveHelper.Load<Data>(SaveFileName, data);

        foreach (var level in data.Levels)
        {
            if (savedData.FindLevelDataById(level.Id) == null)
            {
                savedData.Levels.Add(new LevelData() { Id = level.Id });
            }
        }

        data = savedData;

        print("Skins Avalible: " + FreeSkins);
    }

    public static void Save()
    {
        SaveHelper.Save(SaveFileName, Instance.data);
    }

    public static void AddCoins(int i)
    {
        Instance.data.Coins += i;
    }

    public static bool GetMusic()
    {
        return Instance.data.Music;
    }

    public static void SetMusic(bool music)
    {
        Instance.data.Music = music;
    }

    public static bool GetSound()
    {
        return Instance.data.Sound;
    }

    public static void SetSound(bool sound)
    {
        Instance.data.Sound = sound;
    }

    public static bool GetBlood()
    {
        return Instance.data.Blood;
    }

    public static void SetBlood(bool blood)
    {
        Instance.data.Blood = blood;
    }

    public static int GetDieCount()
    {
        return Instance.dieCount;
    }

    public static void SetDieCount(int value)
    {
        Instance.dieCount = value;
    }

    public static int GetCoinCount()
    {
        return Instance.coinCount;
    }

    public static void SetCoinCount(int value)
    {
        Instance.coinCount = value;
    }

    /// <summary>
    /// Reports elapsed time as unpadded H:M:S; for example, 1 minute 5 seconds gives 0:1:5.
    /// </summary>
    void OnApplicationQuit()
    {
        var timeSpan = DateTime.Now - start;

        FlurryAnalytics.Instance.LogEvent("Statistic", new Dictionary<string, string> { { "TimeSpan", timeSpan.Hours + ":" + timeSpan.Minutes + ":" + timeSpan.Seconds } });
    }

    /// <summary>
    /// Pausing reports the stretch just ended. Resuming resets start, so the next report covers
    /// only time after the resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            var timeSpan = DateTime.Now - start;

            FlurryAnalytics.Instance.LogEvent("Statistic", new Dictionary<string, string> { { "TimeSpan", timeSpan.Hours + ":" + timeSpan.Minutes + ":" + timeSpan.Seconds } });

            return;
        }

        start = DateTime.Now;
    }
}
