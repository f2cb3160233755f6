using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static List<string> Loads(Action<string> build = null)
    {
        var loaded = new List<string>();
        SceneManager.sceneLoaded += (s, m) => { loaded.Add(s.name); build?.Invoke(s.name); };
        return loaded;
    }

    static void Hit(Component target, GameObject other, float x = 0)
    {
        target.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { point = new Vector2(x, 0) } } });
    }

    static Coin MakeCoin()
    {
        var coin = Host.Make<Coin>("Coin", ("die", new GameObject("Die").AddComponent<ParticleSystem>()), ("bip", new GameObject("Bip").AddComponent<AudioSource>()));
        coin.gameObject.AddComponent<SpriteRenderer>();
        coin.gameObject.AddComponent<CircleCollider2D>();
        return coin;
    }

    [Fact]
    public void LevelSelectShowsAPanelPerLevelAndLoadsOnlyAnOpenOne()
    {
        Host.Fresh();
        Host.Manager();
        GameManager.OpenLevel(2);
        var prefab = Engine.Prefab("Panel", typeof(RectTransform));
        var text = Host.Child(prefab, "Text", typeof(RectTransform));
        text.SetActive(false);
        var locker = Host.Child(prefab, "Locker", typeof(RectTransform));
        Host.Set(prefab.AddComponent<Panel>(), ("text", text.AddComponent<Text>()), ("locker", locker));
        var content = new GameObject("Content").transform;
        var levels = Host.Make<Levels>("Levels", ("container", content), ("panel", prefab));
        var scroll = levels.gameObject.AddComponent<ScrollRect>();
        Engine.Frame();

        Assert.Equal(3, content.childCount);
        Assert.Equal(1, scroll.verticalNormalizedPosition);
        var open = content.GetChild(1).GetComponent<Panel>();
        var locked = content.GetChild(2).GetComponent<Panel>();
        Assert.Equal("Level 2", Host.Get<Text>(open, "text").text);
        Assert.True(Host.Get<Text>(open, "text").gameObject.activeSelf);
        Assert.False(Host.Get<GameObject>(open, "locker").activeSelf);
        Assert.False(Host.Get<Text>(locked, "text").gameObject.activeSelf);
        Assert.True(Host.Get<GameObject>(locked, "locker").activeSelf);

        var loaded = Loads();
        locked.LoadLevel();
        Assert.Empty(loaded);
        Assert.Equal(1, GameManager.GetCurrentLevel());
        open.LoadLevel();
        Assert.Equal(new[] { "Level2" }, loaded);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameManager.GetCurrentLevel());
    }

    [Fact]
    public void FinishingALevelOpensAndSavesTheNextAndShowsThisRun()
    {
        Host.Fresh();
        Host.Manager();
        Host.Dialog<CompletedDialog>("coinCount", "dieCount");
        Host.Level();
        Engine.Frame();
        Messenger.Invoke("OnPlayerDied");
        GameManager.SetCoinCount(3);

        Messenger.Invoke("OnGameEnded");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, GameManager.GetCurrentLevel());
        var saved = Host.Saved();
        Assert.Equal(new[] { 1, 2 }, saved.Levels.ConvertAll(l => l.Id));
        Assert.Equal(2, saved.СurrentLevelId);
        Engine.Run(0.4f);
        var dialog = CompletedDialog.Instance;
        Assert.True(dialog.gameObject.activeSelf);
        Assert.NotNull(dialog.transform.parent.GetComponent<Canvas>());
        Assert.Equal(1f, Host.Get<RectTransform>(dialog, "dialog").localScale.x, 3);
        Assert.Equal("1", dialog.dieCount.text);
        Assert.Equal("3", dialog.coinCount.text);

        var loaded = Loads(name => { if (name == "Level2") Host.Level(); });
        dialog.OnContinue();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "Level2" }, loaded);
        Engine.Frame();
        Messenger.Invoke("OnGameEnded");
        Assert.Equal(3, GameManager.GetCurrentLevel());
        dialog.OnMenu();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "Level2", "Levels" }, loaded);
    }

    [Fact]
    public void AtTheLastLevelNothingOpensAndContinueGoesToLevels()
    {
        Host.Fresh();
        Host.Manager(2);
        GameManager.OpenLevel(2);
        GameManager.SetCurrentLevel(2);
        Host.Dialog<CompletedDialog>("coinCount", "dieCount");
        Host.Level();
        Engine.Frame();

        Messenger.Invoke("OnGameEnded");
        Assert.Equal(2, GameManager.Data.Levels.Count);
        Assert.Equal(2, GameManager.GetCurrentLevel());
        var loaded = Loads();
        CompletedDialog.Instance.OnContinue();
        Assert.Equal(new[] { "Levels" }, loaded);
    }

    [Fact]
    public void AnEnemyKillsTheHeroTheCameraFollowsTheHeadAndAJumpRespawns()
    {
        Host.Fresh();
        Host.Manager();
        var player = Host.Level();
        Engine.SetLayerName(8, "Enemy");
        var helper = UnityEngine.Object.FindObjectOfType<LevelHelper>();
        var parts = Host.Get<GameObject>(helper, "parts");
        var head = Host.Get<GameObject>(helper, "head").transform;
        var camera = CameraFollow.Instance.transform;
        Engine.Frame();
        player.transform.position = new Vector3(3, 1, 0);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);

        Hit(player, new GameObject("BadHead") { layer = 8 });
        Assert.Equal(1, GameManager.GetDieCount());
        Assert.False(player.gameObject.activeSelf);
        Assert.True(parts.activeSelf);
        var arm = parts.transform.GetChild(0);
        Assert.Equal(new Vector3(3, 1, 0), arm.position);
        var speed = arm.GetComponent<Rigidbody2D>().velocity.x;
        Assert.True(speed >= 2 && speed <= 6, "arm speed " + speed);
        Assert.True(Host.Get<ParticleSystem>(helper, "dead").isPlaying);
        Assert.True(helper.die.isPlaying);
        Engine.Run(0.5f);
        Assert.True(head.position.x > 3.5f);
        Assert.Equal(new Vector3(head.position.x, head.position.y, -10), camera.position);

        Messenger.Invoke("OnJump");
        Assert.True(player.gameObject.activeSelf);
        Assert.False(parts.activeSelf);
        Assert.Equal(Vector3.zero, player.transform.position);
        Engine.Frame();
        var at = player.transform.position;
        Assert.Equal(new Vector3(at.x, at.y, -10), camera.position);
    }

    [Fact]
    public void GodModeIgnoresHitsAShieldTakesOneAndOnlyEnemiesKill()
    {
        Host.Fresh();
        Host.Manager();
        var player = Host.Level();
        Engine.SetLayerName(8, "Enemy");
        var enemy = new GameObject("Saw") { layer = 8 };
        Engine.Frame();

        player.god = true;
        player.shield = true;
        Hit(player, enemy);
        player.SendMessage("OnParticleCollision", enemy);
        Assert.Equal(0, GameManager.GetDieCount());
        Assert.True(player.shield);
        player.god = false;
        Hit(player, enemy);
        Assert.False(player.shield);
        Assert.Equal(0, GameManager.GetDieCount());
        Hit(player, enemy);
        Assert.Equal(1, GameManager.GetDieCount());
        player.shield = true;
        player.SendMessage("OnParticleCollision", enemy);
        Assert.Equal(1, GameManager.GetDieCount());
        player.SendMessage("OnParticleCollision", enemy);
        Assert.Equal(2, GameManager.GetDieCount());
        Hit(player, new GameObject("Wall"));
        player.SendMessage("OnParticleCollision", new GameObject("Rain"));
        Assert.Equal(2, GameManager.GetDieCount());
    }

    [Fact]
    public void AMoveKeyTheRespawnButtonsAndRestartBringTheHeroBack()
    {
        Host.Fresh();
        Host.Manager();
        var player = Host.Level();
        var pause = Host.Dialog<PauseDialog>();
        foreach (var slider in new[] { "music", "sound" })
            Host.Set(pause, (slider, Host.Child(pause.gameObject, slider).AddComponent<Slider>()));
        var button = Host.Make<RespawnButton>("RespawnButton");
        var big = Host.Make<BigRespawn>("BigRespawn");
        Engine.Frame();
        Action<Action> respawns = press =>
        {
            player.transform.position = new Vector3(3, 0, 0);
            Messenger.Invoke("OnPlayerDied");
            Assert.False(player.gameObject.activeSelf);
            press();
            Assert.True(player.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, player.transform.position);
        };

        respawns(() =>
        {
            Messenger.Invoke("OnMove", 0);
            Assert.False(player.gameObject.activeSelf);
            Messenger.Invoke("OnMove", 1);
        });
        respawns(() => button.OnPointerDown(null));
        respawns(() => big.OnPointerDown(null));

        player.transform.position = new Vector3(3, 0, 0);
        Messenger.Invoke("OnPaused");
        Assert.Equal(0, Time.timeScale);
        PauseDialog.Instance.OnRestart();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Vector3.zero, player.transform.position);
    }

    [Fact]
    public void TheHeadSmashesOnTheGroundWithBloodOnAtMostOncePerReadyTime()
    {
        Host.Fresh();
        Host.Manager();
        Engine.SetLayerName(9, "Ground");
        var smash = new GameObject("Smash").AddComponent<ParticleSystem>();
        var sound = new GameObject("Crack").AddComponent<AudioSource>();
        var head = Host.Make<Head>("Head", ("smash", smash), ("smashSound", sound));
        var ground = new GameObject("Ground") { layer = 9 };

        Hit(head, ground, 1);
        Assert.True(smash.isPlaying);
        Assert.True(sound.isPlaying);
        Assert.Equal(1f, smash.transform.position.x);
        smash.Stop();
        sound.Stop();
        Engine.Run(0.2f);
        Hit(head, ground, 2);
        Assert.False(smash.isPlaying || sound.isPlaying);
        Assert.Equal(2f, smash.transform.position.x);
        Engine.Run(0.2f);
        Hit(head, new GameObject("Enemy"), 3);
        Assert.False(sound.isPlaying);
        GameManager.SetBlood(false);
        Hit(head, ground, 3);
        Assert.True(sound.isPlaying);
        Assert.False(smash.isPlaying);
    }

    [Fact]
    public void ACoinTouchedByTheHeroAddsOneToTheTotalAndTheRunOnce()
    {
        Host.Fresh();
        Host.Manager();
        var hero = Host.Level().GetComponent<BoxCollider2D>();
        var coin = MakeCoin();
        var other = MakeCoin();
        Engine.Frame();

        coin.SendMessage("OnTriggerEnter2D", hero);
        Assert.Equal(1, GameManager.GetCoins());
        Assert.Equal(1, GameManager.GetCoinCount());
        Assert.False(coin.GetComponent<SpriteRenderer>().enabled);
        Assert.False(coin.GetComponent<CircleCollider2D>().enabled);
        Assert.True(coin.die.isPlaying);
        Assert.True(coin.bip.isPlaying);
        coin.SendMessage("OnTriggerEnter2D", hero);
        other.SendMessage("OnTriggerEnter2D", new GameObject("Saw").AddComponent<BoxCollider2D>());
        Assert.Equal(1, GameManager.GetCoins());
        Assert.Equal(1, GameManager.GetCoinCount());
        Assert.True(other.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void CoinUpdaterShowsTheTotalAndCountsToANewOne()
    {
        Host.Fresh();
        Host.Manager();
        GameManager.AddCoins(4);
        var text = new GameObject("Label").AddComponent<Text>();
        Host.Make<CoinUpdater>("Coins", ("Text", text));
        Engine.Frame();
        Assert.Equal("4", text.text);

        GameManager.AddCoins(6);
        Messenger.Invoke("OnCoinValueChanged");
        Engine.Run(0.2f);
        var midway = int.Parse(text.text);
        Assert.True(midway > 4 && midway < 10, "midway " + midway);
        Engine.Run(0.3f);
        Assert.Equal("10", text.text);
    }
}
