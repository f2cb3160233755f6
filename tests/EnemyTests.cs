using UnityEngine;
using Xunit;

public class EnemyTests
{
    static void Touch(GameObject go, GameObject other) => go.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });

    static AudioSource Sound() => new GameObject("Sound").AddComponent<AudioSource>();

    [Fact]
    public void BadHeadPatrolsSpeedsUpOnTheHeroAheadMissesAndAttacks()
    {
        Host.Fresh();
        Host.Manager();
        var go = new GameObject("BadHead");
        go.SetActive(false);
        var head = Host.Set(go.AddComponent<BadHeadController>(), ("point", new Vector3(4, 0, 0)), ("collisionMask", (LayerMask)(1 << 9)));
        var r = go.AddComponent<SpriteRenderer>();
        Host.Set(go.AddComponent<BadHeadAnimation>(), ("controller", head), ("body", Host.Child(go, "Body").transform), ("rndr", r), ("sawCollided", new Sprite()));
        Host.Set(go.AddComponent<EnemySignal>(), ("enemyBehaviour", head), ("signal", r));
        var audio = Host.Set(go.AddComponent<EnemyAudio>(), ("enemyBehaviour", head), ("detect", Sound()), ("miss", Sound()));
        go.SetActive(true);
        var t = go.transform;
        t.position = new Vector3(1, 0, 0);
        Engine.Run(2.12f);
        Assert.InRange(t.position.x, 4.8f, 5f);
        Assert.Equal(Direction.Left, head.info.direction);
        Assert.Equal(-1, t.GetChild(0).localScale.x);

        var hero = Host.Box(1.5f);
        Engine.Run(0.5f);
        Assert.InRange(t.position.x, 2f, 3.5f);
        Assert.Equal(Color.red, r.color);
        Assert.Equal(new Vector3(1.1f, 0.9f, 1), t.localScale);
        Assert.True(audio.detect.isPlaying);

        hero.SetActive(false);
        Engine.Run(0.8f);
        Assert.InRange(t.position.x, 1f, 1.5f);
        Assert.Equal(Color.green, r.color);
        Assert.Equal(Vector3.one, t.localScale);
        Assert.True(audio.miss.isPlaying);

        Touch(go, hero);
        Assert.NotNull(r.sprite);
    }

    [Fact]
    public void BadSliderChasesTheHeroItSeesElseSlowsDown()
    {
        Host.Fresh();
        Physics2D.gravity = Vector2.zero;
        var hero = Host.Box(20);
        Host.Box(-30, -1, 0, "Wall");
        Host.Box(30, -1, 0, "Wall");
        var slider = Host.Make<BadSliderController>("Slider", ("target", (LayerMask)(1 << 9)), ("runAcceleration", 20f), ("dump", 0.5f));
        var body = slider.gameObject.AddComponent<Rigidbody2D>();
        Engine.Run(1);
        Assert.InRange(body.velocity.x, 5f, 6.5f);
        hero.transform.position = new Vector3(-20, 0, 0);
        Engine.Run(1);
        Assert.InRange(body.velocity.x, -6.5f, -5f);
        hero.SetActive(false);
        Engine.Run(0.2f);
        Assert.InRange(body.velocity.x, -0.1f, 0.1f);
        Assert.False(slider.info.detected);
    }

    [Fact]
    public void DestroyerDropsASliderSeeingTheHeroAtStart()
    {
        Host.Fresh();
        Host.Box(5);
        Host.Box(9, 0, 8, "Wall");
        var seeing = Host.Box(0, 0, 0, "Enemy");
        var behind = Host.Box(12, 0, 0, "Enemy");
        foreach (var go in new[] { seeing, behind })
        {
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BadSliderDestroyer>().mask = 3 << 8;
        }
        Engine.Frame();
        Assert.False(seeing.activeSelf);
        Assert.True(behind.activeSelf);
    }

    [Fact]
    public void SawsSpinMoveAndSwapSpritesWithSoundOnlyWhenOn()
    {
        Host.Fresh();
        Host.Manager();
        var hero = Host.Box(9);
        var saw = new GameObject("Saw", typeof(SpriteRenderer), typeof(AudioSource));
        saw.AddComponent<Saw>().sawCollided = new Sprite();
        var sound = Host.Set(saw.AddComponent<SawAudio>(), ("saw", saw.GetComponent<AudioSource>())).saw;
        var spike = new GameObject("Spike", typeof(SpriteRenderer));
        spike.AddComponent<Spike>().SpriteCollided = new Sprite();
        var mover = new GameObject("Mover", typeof(SawMover)).transform;
        mover.position = new Vector3(1, 2, 0);
        Engine.Run(0.6f);
        Assert.Equal(-30, saw.transform.eulerAngles.z, 3);
        Assert.InRange(mover.position.x, 3.9f, 4.1f);
        Engine.Run(1.8f);
        Assert.InRange(mover.position.x, 1f, 1.1f);

        Touch(saw, new GameObject("Rock"));
        Assert.Null(saw.GetComponent<SpriteRenderer>().sprite);
        Assert.False(sound.isPlaying);
        Touch(saw, hero);
        Touch(spike, hero);
        Assert.All(new[] { saw, spike }, go => Assert.NotNull(go.GetComponent<SpriteRenderer>().sprite));
        Assert.True(sound.isPlaying);
        sound.Stop();
        GameManager.SetSound(false);
        Touch(saw, hero);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void RopeTakesThePushAndItsLineFollowsTheNodes()
    {
        Host.Fresh();
        Physics2D.gravity = Vector2.zero;
        var rope = new GameObject("Rope", typeof(RopeRenderer));
        foreach (var y in new[] { 0, -2, -5 })
            Host.Child(rope, "Node", typeof(RopeController)).transform.localPosition = new Vector3(0, y, 0);
        var node = rope.transform.GetChild(1).GetComponent<Rigidbody2D>();
        var hero = Host.Box(9);
        hero.AddComponent<Rigidbody2D>().velocity = new Vector2(3, 5);
        node.velocity = new Vector2(0, -1);
        node.gameObject.SendMessage("OnTriggerEnter2D", hero.GetComponent<BoxCollider2D>());
        Assert.Equal(new Vector2(3.3f, -1), node.velocity);

        var line = rope.GetComponent<LineRenderer>();
        Engine.Run(0.04f);
        Assert.Equal(5, line.sharedMaterial.mainTextureScale.x, 3);
        Assert.Equal(node.transform.position, line.GetPosition(1));
    }
}
