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
        Assert.True(body.velocity.x > 4 && body.velocity.x <= 6, "speed " + body.velocity.x);
        Assert.True(player.transform.position.x > 2);

        Engine.ReleaseKey(KeyCode.RightArrow);
        Engine.Run(0.1f);
        var slowing = body.velocity.x;
        Assert.True(slowing < 4);

        Engine.PressKey(KeyCode.Space);
        Engine.Run(0.1f);
        Assert.Equal(PlayerState.Jumping, player.info.state);
        Assert.True(player.transform.position.y > 0);
    }
}
