/*
 * Tests for chests, the loto spin dialog and the shop's skin carousel. Chest and LotoDialog
 * objects are built with helpers, and a chest is triggered with the hero's collider. The spin then
 * runs through Engine.Run, and the test checks unlocked skins, saved data and the chest's visuals.
 * The shop tests build a horizontal scroll view with SkinLoader, SnapScrollRect and
 * ScaleScrollRect, drag its content and check the snapped position, labels, buttons, coins and
 * page scale.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// spawn and win set the chest's spawn and win probabilities; the locked particles start
    /// playing so the tests can see them stop when the chest opens.
    /// </summary>
    static Chest NewChest(int id, float spawn, float win = 1)
    {
        var chest = Host.Make<Chest>("Chest", ("id", id), ("spawnPropability", spawn), ("winPropability", win),
            ("locked", new GameObject("Locked").AddComponent<ParticleSystem>()),
            ("opened", new GameObject("Opened").AddComponent<ParticleSystem>()), ("top", new GameObject("Top")));
        chest.root = chest.transform;
        chest.gameObject.AddComponent<BoxCollider2D>();
        chest.locked.Play();
        return chest;
    }

    static LotoDialog Loto()
    {
        // Builds the loto dialog with a "text" field, then adds the arrow, preview image and
        // Animation that it uses.
        var loto = Host.Dialog<LotoDialog>("text");
        loto.arrow = (RectTransform)Host.Child(loto.gameObject, "Arrow", typeof(RectTransform)).transform;
        loto.preview = Host.Child(loto.gameObject, "Preview", typeof(RectTransform)).AddComponent<Image>();
        loto.anim = loto.gameObject.AddComponent<Animation>();
        return loto;
    }


    [Fact]
    public void TouchingTheChestPausesAndAWinningSpinUnlocksASavedSkinAndOpensTheChest()
    {
        Host.Fresh();
        Host.Manager();
        var hero = Host.Level();
        Loto();
        var chest = NewChest(4, 1);
        Engine.Frame();

        chest.SendMessage("OnTriggerEnter2D", hero.GetComponent<BoxCollider2D>());
        // Touching the chest stops time and opens the loto dialog.
        Assert.Equal(0, Time.timeScale);
        var loto = LotoDialog.Instance;
        Assert.True(loto.gameObject.activeSelf);
        Engine.Run(11, 0.1f);

        // A winning spin unlocks exactly one skin, which is also saved and shown by name and
        // sprite. The chest is then recorded as opened, its particles switch and its top is
        // hidden.
        var skin = Assert.Single(GameManager.Data.Skins);
        Assert.Equal(skin.Id, Assert.Single(Host.Saved().Skins).Id);
        var view = GameManager.FindSkinViewDataById(skin.Id);
        Assert.Equal(view.name, loto.text.text);
        Assert.Same(view.Sprite, loto.preview.sprite);
        Assert.True(GameManager.FindChestDataById(4));
        Assert.False(chest.locked.isPlaying);
        Assert.True(chest.opened.isPlaying);
        Assert.False(chest.top.activeSelf);
    }

    [Fact]
    public void ALostSpinUnlocksNothingAndTryAgainSpinsOnlyAfterAWatchedAd()
    {
        Host.Fresh();
        Host.Manager();
        var hero = Host.Level();
        Loto();
        var chest = NewChest(4, 1, 0);
        chest.SendMessage("OnTriggerEnter2D", hero.GetComponent<BoxCollider2D>());
        Engine.Run(11, 0.1f);
        Assert.Empty(GameManager.Data.Skins);
        Assert.True(chest.top.activeSelf);

        var loto = LotoDialog.Instance;
        // The win probability is raised so that any spin that actually runs would unlock a skin.
        loto.winPropability = 1;
        Advertisement.Show(); // drops an ad left ready
        // No ad, then a skipped ad, leave the skins empty at the start of the next pass; only the
        // finished ad leads to the single unlock.
        foreach (var ad in new ShowResult?[] { null, ShowResult.Skipped, ShowResult.Finished })
        {
            Assert.Empty(GameManager.Data.Skins);
            if (ad != null)
                Advertisement.PrepareTestAd(ad.Value);
            loto.OnTryAgain();
            Engine.Run(11, 0.1f);
        }
        Assert.Single(GameManager.Data.Skins);
        Assert.True(GameManager.FindChestDataById(4));
    }

    [Fact]
    public void AChestShowsWhileSkinsAreLockedIfNotOpenedAndItsRollPassesOutsideTheGenerator()
    {
        Host.Fresh();
        Host.Manager();
        GameManager.OpenChest(5);
        Assert.True(NewChest(6, 1).gameObject.activeSelf);
        // An opened chest, or a spawn roll of 0, keeps the chest inactive.
        Assert.False(NewChest(5, 1).gameObject.activeSelf);
        Assert.False(NewChest(6, 0).gameObject.activeSelf);

        SceneManager.LoadScene("Generator");
        // In the Generator scene, the opened check and the roll are both skipped.
        Assert.True(NewChest(5, 0).gameObject.activeSelf);
        GameManager.Data.Skins.Add(new SkinData { Id = 0 });
        GameManager.Data.Skins.Add(new SkinData { Id = 1 });
        // With skins 0 and 1 owned, chests stay hidden both in the Generator and in a level.
        Assert.False(NewChest(7, 1).gameObject.activeSelf);
        SceneManager.LoadScene("Level1");
        Assert.False(NewChest(7, 1).gameObject.activeSelf);
    }

    // The Shop scene: a scroll view 300 wide with a page per skin.
    static ShopHelper Shop(out RectTransform content, out Text coins)
    {
        var go = new GameObject("Scroll", typeof(RectTransform));
        // The view stays inactive while it is wired, and becomes active only after the snap
        // listener and coin label are in place.
        go.SetActive(false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(300, 400);
        content = (RectTransform)Host.Child(go, "Root", typeof(RectTransform)).transform;
        go.AddComponent<ScrollRect>().content = content;
        var page = Engine.Prefab("Skin", typeof(RectTransform), typeof(Image), typeof(SkinPanel));
        // SkinLoader fills content with one page per skin, laid out horizontally.
        Host.Set(go.AddComponent<SkinLoader>(), ("Root", content), ("SkinPfb", page), ("Horizontal", true));
        var snap = Host.Set(go.AddComponent<SnapScrollRect>(), ("DecelerationRate", 0.1f));
        // Page scale follows the curve from 0.5 to 1: the centred page shows scale 1 and its
        // neighbour 0.5.
        Host.Set(go.AddComponent<ScaleScrollRect>(), ("ScaleCurve", new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1))));
        var shop = Host.Make<ShopHelper>("Shop", ("SkinName", new GameObject("Name").AddComponent<Text>()),
            ("Price", new GameObject("Price").AddComponent<Text>()), ("PricePanel", new GameObject("PricePanel")), ("Buy", new GameObject("Buy")), ("Select", new GameObject("Select")));
        // Each snap reports the newly centred page to the shop, which updates its name, price and
        // buttons.
        snap.OnObjectChanged.AddListener(shop.OnObjectChanged);
        coins = Host.Make<CoinUpdater>("Coins", ("Text", new GameObject("Label").AddComponent<Text>())).Text;
        go.SetActive(true);
        Engine.Frame();
        return shop;
    }

    /// <summary>
    /// Performs a drag: begin, move the content to x, end, then run 5 seconds for the snap to
    /// settle.
    /// </summary>
    static void Drag(RectTransform content, float x)
    {
        var snap = content.parent.GetComponent<SnapScrollRect>();
        snap.OnBeginDrag(new PointerEventData());
        content.anchoredPosition = new Vector2(x, 0);
        snap.OnEndDrag(new PointerEventData());
        Engine.Run(5);
    }

    [Fact]
    public void TheShopStartsAtTheCurrentSkinSnapsToTheDraggedPageAndBuysIt()
    {
        var dir = Host.Fresh();
        Host.Manager();
        GameManager.SetCurrentSkin(1);
        GameManager.AddCoins(15);
        var shop = Shop(out var content, out var coins);

        // Pages sit 300 apart at -150 and 150, and an anchored x of -150 centres skin 1, the
        // current one.
        Assert.Equal(new[] { -150f, 150f }, new[] { content.GetChild(0).localPosition.x, content.GetChild(1).localPosition.x });
        Assert.Equal(-150f, content.anchoredPosition.x);
        Assert.Equal("Duo", shop.SkinName.text);
        Assert.Equal("15", coins.text);

        // A drag to 100 snaps to 150, on page 0 with price 0; a drag to -40 snaps back to -150, on
        // page 1 with price 10.
        Drag(content, 100);
        Assert.Equal(150f, content.anchoredPosition.x);
        Assert.Equal("Uno", shop.SkinName.text);
        Assert.Equal("0", shop.Price.text);
        Assert.True(shop.Buy.activeSelf && shop.PricePanel.activeSelf && !shop.Select.activeSelf);

        Drag(content, -40);
        Assert.Equal(-150f, content.anchoredPosition.x);
        Assert.Equal("10", shop.Price.text);
        shop.OnBuyClick();
        // Buying for 10 out of 15 coins leaves 5 once 0.6 seconds have passed, hides all three
        // controls and saves skin 1 as owned and current.
        Engine.Run(0.6f);
        Assert.Equal("5", coins.text);
        Assert.False(shop.Buy.activeSelf || shop.PricePanel.activeSelf || shop.Select.activeSelf);
        var saved = Host.Saved();
        Assert.Equal(1, Assert.Single(saved.Skins).Id);
        Assert.Equal(1, saved.CurrentSkinId);
        Assert.Equal(5, saved.Coins);
    }

    [Fact]
    public void TooFewCoinsBuyNothingUnlockedSkinsOfferSelectPagesScaleByDistanceBackLoadsMenu()
    {
        Host.Fresh();
        Host.Manager();
        GameManager.SetCurrentSkin(1);
        GameManager.AddCoins(9);
        GameManager.Data.Skins.Add(new SkinData { Id = 0 });
        var shop = Shop(out var content, out var coins);

        // 9 coins cannot pay the price of 10, so nothing is bought and Buy stays visible.
        shop.OnBuyClick();
        Engine.Run(0.6f);
        Assert.Single(GameManager.Data.Skins);
        Assert.Equal("9", coins.text);
        Assert.True(shop.Buy.activeSelf);
        Assert.Equal(Vector3.one, content.GetChild(1).localScale);
        Assert.Equal(0.5f, content.GetChild(0).localScale.x);

        Drag(content, 100);
        // The owned skin 0 offers Select in place of Buy and the price.
        Assert.True(shop.Select.activeSelf);
        Assert.False(shop.Buy.activeSelf || shop.PricePanel.activeSelf);
        Assert.Equal(Vector3.one, content.GetChild(0).localScale);

        shop.OnBackClick();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
