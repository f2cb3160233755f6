/*
 * Checks that GameManager.Save writes Data.bin to the persistent data path, and that a new manager
 * started on the same directory reads the coins back and merges the saved levels with the levels
 * in its own data.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveWritesDataAndANewManagerLoadsItWithTheScenesNewLevels()
    {
        var dir = Host.Fresh();
        Host.Manager();
        Assert.Single(GameManager.Data.Levels);
        GameManager.AddCoins(5);
        GameManager.OpenLevel(2);
        GameManager.Save();
        Assert.True(File.Exists(Path.Combine(dir, "Data.bin")));

        // The path is set again after Engine.Reset so that the new manager reads the same file;
        // the saved level 2 is merged between the scene's levels 1 and 9.
        Engine.Reset();
        Application.persistentDataPath = dir;
        var data = new Data();
        data.Levels.Add(new LevelData { Id = 1 });
        data.Levels.Add(new LevelData { Id = 9 });
        Host.Make<GameManager>("GameManager", ("data", data));

        Assert.Equal(5, GameManager.GetCoins());
        Assert.Equal(new[] { 1, 2, 9 }, GameManager.Data.Levels.ConvertAll(l => l.Id));
    }
}
