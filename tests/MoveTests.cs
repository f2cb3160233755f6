/*
 * Tests for how the hero in a Host.Level scene answers to input and level objects: arrow keys and
 * Space, on-screen MessageInvoker buttons, CnControls, jump pads and wall contact. They read
 * PlayerState, lowLevelInput, direction and Rigidbody2D velocity after a set number of frames or
 * seconds. The last test also checks that PlayerAnimation and PlayerAudio follow these states.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class MoveTests
{
    [Fact]
    public void ArrowKeysRunTheHeroAndSpaceJumps()
    {
        Host.Fresh();
        Host.Manager();
        var player = Host.Level();
        Host.Make<KeyInput>("Input");
        var body = player.GetComponent<Rigidbody2D>();

        Engine.PressKey(KeyCode.RightArrow);
        Engine.Run(1);
        Assert.Equal(PlayerState.Running, player.info.state);
        // After a second of the right arrow, the x speed must lie in (4, 6] and the hero must have
        // moved past x = 2.
        Assert.True(body.velocity.x > 4 && body.velocity.x <= 6, "speed " + body.velocity.x);
        Assert.True(player.transform.position.x > 2);

        Engine.ReleaseKey(KeyCode.RightArrow);
        Engine.Run(0.1f);
        var slowing = body.velocity.x;
        // Within 0.1 seconds of release, the speed must already be below 4.
        Assert.True(slowing < 4);

        player.OnDown(false);
        player.OnDown(true);
        Engine.Run(0.1f);

        Engine.PressKey(KeyCode.Space);
        Engine.Run(0.1f);
        Assert.Equal(PlayerState.Jumping, player.info.state);
        Assert.True(player.transform.position.y > 0);
    }
}

public class MoveRuleTests
{
    [Fact]
    public void OnScreenButtonsCnControlsAndJumpPadsDriveTheHero()
    {
        Host.Fresh();
        Host.Manager();
        var player = Host.Level();
        // The button sends OnMove with -1 on press and 0 on release.
        var invoker = Host.Make<MessageInvoker>("Left", ("eventName", "OnMove"));
        invoker.onDown.AddListener(() => invoker.Invoke(-1));
        invoker.onUp.AddListener(() => invoker.Invoke(0));
        Engine.Frame();

        invoker.OnPointerDown(null);
        Engine.Run(0.5f);
        Assert.Equal(PlayerState.Running, player.info.state);
        Assert.True(player.transform.position.x < -0.5f);
        invoker.OnPointerUp(null);
        Assert.Equal(0, player.info.lowLevelInput);

        var pad = Host.Make<JumpTrigger>("Pad");
        // The pad's trigger handler is called directly with the hero's collider, and the hero is
        // Jumping by the next frame.
        pad.SendMessage("OnTriggerEnter2D", player.GetComponent<BoxCollider2D>());
        Engine.Frame();
        Assert.Equal(PlayerState.Jumping, player.info.state);

        player.gameObject.AddComponent<ExtandedPlayerControl>();
        CnControls.CnInputManager.Press("Right");
        Engine.Frame();
        Engine.Frame();
        CnControls.CnInputManager.Release("Right");
        // The input is still 1 right after Release and only reads 0 one frame later.
        Assert.Equal(1, player.info.lowLevelInput);
        Engine.Frame();
        Assert.Equal(0, player.info.lowLevelInput);
    }

    [Fact]
    public void WallJumpAirJumpOnceAndSlideDownAWall()
    {
        Host.Fresh();
        Host.Manager();
        var player = Host.Level();
        var body = player.GetComponent<Rigidbody2D>();
        Engine.Frame();
        // Clearing down leaves the hero in the air, so the next Jump taken against a wall is a
        // wall jump.
        player.info.down = false;

        player.OnLeft(true);
        player.Jump();
        Engine.Frame();
        Assert.Equal(PlayerState.WallJumping, player.info.state);
        Assert.Equal(1, player.info.direction);
        // With the wall on the left, the jump sets direction 1 and velocity (4, 7), away from the
        // wall.
        Assert.Equal(new Vector2(4, 7), body.velocity);

        player.Jump();
        Assert.Equal(PlayerState.SecondJumping, player.info.state);
        body.velocity = new Vector2(0, -1);
        // A third Jump leaves the velocity untouched: only one air jump is allowed.
        player.Jump();
        Assert.Equal(new Vector2(0, -1), body.velocity);

        player.OnRight(true);
        Engine.Frame();
        Assert.Equal(PlayerState.Sliding, player.info.state);
        // Touching a wall on the right while airborne gives Sliding at a fixed fall speed of 2.
        Assert.Equal(-2, body.velocity.y);
    }

    [Fact]
    public void AnimationAndSoundFollowTheHerosState()
    {
        Host.Fresh();
        Host.Manager();
        var player = Host.Level();
        Host.Make<KeyInput>("Input");
        var skeleton = Host.Child(player.gameObject, "Skeleton");
        // The skeleton is kept inactive while its components are wired and is activated only once
        // all fields are set.
        skeleton.SetActive(false);
        // Each sound is stored as a name and object pair so that Host.Set can assign it to the
        // field of the same name.
        var sounds = new[] { "step", "jump", "slide" }.Select(n => (n, (object)Host.Child(skeleton, n).AddComponent<AudioSource>())).ToArray();
        var dust = skeleton.AddComponent<ParticleSystem>();
        Host.Set(skeleton.AddComponent<PlayerAnimation>(), ("controller", player), ("groundParticle", dust), ("wallParticle", dust), ("airParticle", dust));
        var audio = Host.Set(skeleton.AddComponent<PlayerAudio>(), sounds.Append(("controller", player)).Append(("animation", skeleton.GetComponent<SkeletonAnimation>())).ToArray());
        skeleton.SetActive(true);
        var spine = skeleton.GetComponent<SkeletonAnimation>();
        Assert.Equal("Uno", spine.Skeleton.Skin.Name);

        Engine.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.2f);
        Assert.Equal("Run", spine.state.GetCurrent(0).Animation.Name);
        // Running left flips the skeleton by setting its x scale to -1.
        Assert.Equal(-1, skeleton.transform.localScale.x);

        Engine.PressKey(KeyCode.Space);
        Engine.Run(0.1f);
        Assert.Equal("SecondJump", spine.state.GetCurrent(0).Animation.Name);
        Assert.True(audio.jump.isPlaying);

        // With sound off and the jump source stopped, the wall jump still changes the animation
        // but does not start the jump sound.
        GameManager.SetSound(false);
        audio.jump.Stop();
        player.OnLeft(true);
        player.Jump();
        Engine.Frame();
        Assert.Equal("WallJump", spine.state.GetCurrent(0).Animation.Name);
        Assert.False(audio.jump.isPlaying);
    }
}
