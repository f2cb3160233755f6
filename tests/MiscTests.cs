/*
 * Tests for localised text components, Messenger dispatch rules, F-key screenshots, and pointer
 * handling for Drag, Garbage and TapAnimation. Each test resets with Host.Fresh, makes its
 * components with Host.Make and advances time with Engine helpers. Global state that a test
 * changes, such as the UI culture or Console.Out, is restored in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MiscTests
{
    /// <summary>
    /// Handlers are bound through the Handler attribute: Misc.Value adds its argument to hits, and
    /// Misc.Always, marked with true, adds 100.
    /// </summary>
    public class Listener : MonoBehaviour
    {
        public int hits;

        [Messenger.Handler("Misc.Value")]
        void OnValue(int value) { hits += value; }

        [Messenger.Handler("Misc.Always", true)]
        public void OnAlways() { hits += 100; }
    }

    [Fact]
    public void NextTextsShowTheSystemLanguageOrKeepTheirOwnText()
    {
        Host.Fresh();
        var culture = CultureInfo.CurrentUICulture;
        // The UI culture is switched to Russian and restored in finally, so the culture does not
        // leak into other tests.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            var text = Host.Make<NextText>("T", ("Translations", new[] { new NextText.Translation { Language = SystemLanguage.English, Text = "Hi" },
                new NextText.Translation { Language = SystemLanguage.Russian, Text = "Da" } }));
            var mesh = Host.Make<NextMeshText>("M", ("Translations", new[] { new NextMeshText.Translation { Language = SystemLanguage.Russian, Text = "Da" } }));
            // A NextText with no translations set keeps the text already on its Text.
            var own = Host.Make<NextText>("O").GetComponent<Text>();
            own.text = "Own";
            Engine.Frame();
            Assert.Equal("Da", text.GetComponent<Text>().text);
            Assert.Equal("Da", mesh.GetComponent<TextMesh>().text);
            Assert.Equal("Own", own.text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void MessengerSkipsInactiveDropsDestroyedAndLogsWrongArgumentCount()
    {
        Host.Fresh();
        var a = Host.Make<Listener>("A");
        Messenger.RegisterAll(a);
        // Registering twice still counts once: 105 is 5 from Misc.Value plus 100 from the single
        // Ping that ran before Unregister.
        Messenger.RegisterAll(a);
        Messenger.Invoke("Misc.Value", 5);
        Messenger.Register("Misc.Ping", a.OnAlways);
        Messenger.Invoke("Misc.Ping");
        Messenger.Unregister("Misc.Ping", a.OnAlways);
        Messenger.Invoke("Misc.Ping");
        int pings = 0;
        Messenger.Register("Misc.Pong", () => pings++);
        Messenger.Invoke("Misc.Pong");
        Assert.Equal(1, pings);
        Assert.Equal(105, a.hits);
        // While inactive, the Value handler is skipped but the one marked true still runs, giving
        // 205; once destroyed, neither runs.
        a.gameObject.SetActive(false);
        Messenger.Invoke("Misc.Value", 1);
        Messenger.Invoke("Misc.Always");
        Assert.Equal(205, a.hits);
        UnityEngine.Object.Destroy(a.gameObject);
        Messenger.Invoke("Misc.Always");
        Assert.Equal(205, a.hits);

        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            Messenger.RegisterAll(Host.Make<Listener>("B"));
            // Misc.Value is invoked with no argument, and the mismatch message is read from the
            // captured console output.
            Messenger.Invoke("Misc.Value");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Type mismatch! Event: Misc.Value", log.ToString());
    }

    [Fact]
    public void FKeySavesScreenshotsCountingUp()
    {
        var dir = Host.Fresh();
        Host.Make<KeyInput>("Input");
        for (int i = 0; i < 2; i++)
        {
            Engine.PressKey(KeyCode.F);
            // A short run between presses lets each capture finish before the next one.
            Engine.Run(0.04f);
        }
        // File names are parsed as "Screenshot<N>.png"; the two numbers must be consecutive.
        var n = Directory.GetFiles(dir).Select(f => int.Parse(Path.GetFileName(f).Replace("Screenshot", "").Replace(".png", ""))).OrderBy(i => i).ToArray();
        Assert.Equal(2, n.Length);
        Assert.Equal(n[0] + 1, n[1]);
    }

    [Fact]
    public void DragSpawnsWhilePressedUnlessLeftGarbageTracksAndTapBobs()
    {
        Host.Fresh();
        var drag = Host.Make<Drag>("Drag", ("prefab", Engine.Prefab("Hand", typeof(SpriteRenderer))));
        var e = new PointerEventData();
        // Spawned hands are counted as the SpriteRenderers present in the scene.
        int Hands() => UnityEngine.Object.FindObjectsOfType(typeof(SpriteRenderer)).Length;
        drag.OnPointerDown(e);
        Assert.Equal(1, Hands());
        drag.OnPointerUp(e);
        Assert.Equal(0, Hands());
        drag.OnPointerDown(e);
        // If the pointer leaves before release, the spawned hand stays in the scene.
        drag.OnPointerExit(e);
        drag.OnPointerUp(e);
        Assert.Equal(1, Hands());

        var garbage = Host.Make<Garbage>("Garbage");
        garbage.OnPointerEnter(e);
        // Garbage.destroy is a static flag set on pointer enter and cleared on exit.
        Assert.True(Garbage.destroy);
        garbage.OnPointerExit(e);
        Assert.False(Garbage.destroy);

        var tap = Host.Make<TapAnimation>("Tap").transform;
        tap.position = new Vector3(3, 1, 0);
        Engine.Run(1);
        // Starting at y = 1, the object is near 21 after 1 second, back near 1 after 2 and near 21
        // again after 3: it bobs 20 units with a two-second period.
        Assert.InRange(tap.position.y, 20.9f, 21f);
        Engine.Run(1);
        Assert.InRange(tap.position.y, 1f, 1.1f);
        Engine.Run(1);
        Assert.InRange(tap.position.y, 20.9f, 21f);
    }
}
