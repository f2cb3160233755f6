/*
 * Drives a 2D physics character through the shared info object. Input and contact flags are
 * written into info, and FixedUpdate turns them into velocity, state and facing on each physics
 * step. Jumping applies a ground jump, a wall jump or one mid-air jump. OnDown, OnLeft and OnRight
 * record ground and wall contact, and losing the ground is delayed briefly so jumps taken just off
 * an edge still count. Enemy hits from bodies or particles use up the shield or broadcast
 * OnPlayerDied, unless god is set. PlayerAnimation reads info.velocity and subscribes to info's
 * state and direction changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class PlayerController : PlayerBehaviour
{
    public bool god = false;
    public bool shield = false;

    public float velocityRun;
    public float velocityJump;
    public float velocityWallJumpX;
    public float velocityWallJumpY;
    public float velocitySlice;
    private Rigidbody2D rb2D;
    public bool secondJump = false;
    public int lastInput;
    public float runAcceleration = 50.0f;
    public float flyAcceleration = 10.0f;
    public float flyAccelerationDelay = 0.15f;
    public float dump = 0.92f;
    private bool allowFlyAcceleration = true;

    /// <summary>
    /// Cached so every ground-loss delay reuses a single yield instruction.
    /// </summary>
    private readonly WaitForSeconds downDelay = new WaitForSeconds(0.075f);
    private Coroutine downDelayRoutine;

    void Start()
    {
        Messenger.RegisterAll(this);
        rb2D = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        Vector2 tempVelocity = rb2D.velocity;
        if (info.down)
        {
            if (info.lowLevelInput != 0)
            {
                tempVelocity.x = rb2D.velocity.x;
                info.ChangeState(PlayerState.Running);
            }
            else
            {
                // With no input, speed decays by dump each physics step, for example 5, then 4.6,
                // then 4.23. Standing is set once speed drops below 1, or at once when landing
                // from Falling.
                tempVelocity.x = rb2D.velocity.x * dump;

                if (Math.Abs(tempVelocity.x) < 1f || (info.state == PlayerState.Falling))
                {
                    info.ChangeState(PlayerState.Standing);
                }
            }
            // Grounded speed is clamped to plus or minus velocityRun, and the input push is added
            // after the clamp.
            if (tempVelocity.x > velocityRun)
            {
                tempVelocity.x = velocityRun;
            }
            if (tempVelocity.x < -velocityRun)
            {
                tempVelocity.x = -velocityRun;
            }
            if (info.lowLevelInput == 1) 
            {
                rb2D.AddForce(new Vector2(runAcceleration, 0));
            }
            if (info.lowLevelInput == -1)
            {
                rb2D.AddForce(new Vector2(-runAcceleration, 0));
            }
        }
        else
        {
            tempVelocity.x = rb2D.velocity.x;
            // During a wall jump's flyAccelerationDelay window, horizontal velocity is neither
            // clamped nor pushed, so the wall kick keeps its full speed and input cannot counter
            // it.
            if (allowFlyAcceleration)
            {
                if (tempVelocity.x > velocityRun)
                {
                    tempVelocity.x = velocityRun;
                }
                if (tempVelocity.x < -velocityRun)
                {
                    tempVelocity.x = -velocityRun;
                }
                if (info.state != PlayerState.Sliding)
                {
                    if (info.lowLevelInput == 1)
                    {
                        rb2D.AddForce(new Vector2(flyAcceleration, 0));
                    }
                    if (info.lowLevelInput == -1)
                    {
                        rb2D.AddForce(new Vector2(-flyAcceleration, 0));
                    }
                } 
            }
            
            // This runs only while descending. Facing a wall that is being touched pins the fall
            // speed to velocitySlice and enters Sliding; otherwise the player falls freely and
            // turns toward the held input.
            if (rb2D.velocity.y < -0.001f)
            {
                if ((info.right && info.direction == 1) || (info.left && info.direction == -1))
                {
                    tempVelocity.y = -velocitySlice;
                    info.ChangeState(PlayerState.Sliding);
                }
                else
                {
                    tempVelocity.y = rb2D.velocity.y;
                    info.ChangeDirection(info.lowLevelInput);
                    info.ChangeState(PlayerState.Falling);
                }
            }
        }
        // Facing follows horizontal velocity with a 0.05 dead zone; for example, 0.03 gives 0.
        int newInput = 0;
        if (tempVelocity.x > 0.05f) 
        {
            newInput = 1;
        }
        if (tempVelocity.x < -0.05f)
        {
            newInput = -1;
        }
        info.ChangeDirection(newInput);
        rb2D.velocity = tempVelocity;
        // Mirrored into info so other components read the same velocity that was written to the
        // body.
        info.velocity = tempVelocity;
    }

    IEnumerator FlyAccelerationDelay(float delay)
    {
        allowFlyAcceleration = false;
        yield return new WaitForSeconds(delay);
        allowFlyAcceleration = true;
    }

    [Messenger.Handler("OnMove")]
    public void Move(int side)
    {
        lastInput = info.lowLevelInput;
        info.lowLevelInput = side;
    }

    [Messenger.Handler("OnJump")]
    public void Jump()
    {
        // Started by name, so this string must match the coroutine method's name.
        StartCoroutine("Jumping");
    }

    IEnumerator Jumping()
    {
        // Priority order: a ground jump first, then a jump off a left wall, then off a right wall,
        // then one air jump that stays spent until the player touches ground or a wall.
        if (info.down)
        {
            rb2D.velocity = new Vector2(rb2D.velocity.x, velocityJump);
            // The state and contact flag change only after the next physics step, following the
            // velocity set here.
            yield return new WaitForFixedUpdate();
            info.ChangeState(PlayerState.Jumping);
            info.down = false;
        }
        else if (info.left)
        {
            // Touching the left wall launches the player right and faces 1; the right-wall branch
            // mirrors this.
            rb2D.velocity = new Vector2(velocityWallJumpX, velocityWallJumpY);
            StartCoroutine(FlyAccelerationDelay(flyAccelerationDelay));
            yield return new WaitForFixedUpdate();
            info.ChangeDirection(1, true);
            info.ChangeState(PlayerState.WallJumping);
            info.left = false;
        }
        else if (info.right)
        {
            rb2D.velocity = new Vector2(-velocityWallJumpX, velocityWallJumpY);
            StartCoroutine(FlyAccelerationDelay(flyAccelerationDelay));
            yield return new WaitForFixedUpdate();
            info.ChangeDirection(-1, true);
            info.ChangeState(PlayerState.WallJumping);
            info.right = false;
        }
        else if (!secondJump)
        {
            secondJump = true;
            info.ChangeState(PlayerState.SecondJumping);
            // The air jump reuses velocityWallJumpY as its vertical speed and keeps the current
            // horizontal speed.
            rb2D.velocity = new Vector2(rb2D.velocity.x, velocityWallJumpY);
        }

    }  
    
    public void OnDown(bool down)
    {
        if (!down)
        {
            // After leaving the ground, info.down stays true for 0.075 s, so a jump pressed just
            // off an edge still counts as a ground jump. Touching ground again cancels it.
            downDelayRoutine = StartCoroutine(DownDelay());
        }
        else
        {
            if (downDelayRoutine != null)
            {
                // Landing again cancels a pending ground-loss delay, so info.down is not cleared
                // late.
                StopCoroutine(downDelayRoutine);
            }
            info.down = true;
        }
        if (down)
        {
            // Landing re-arms the air jump.
            secondJump = false;
        }
    }

    IEnumerator DownDelay()
    {
        yield return downDelay;
        info.down = false;
    }

    public void OnRight(bool right)
    {
        info.right = right;
        if (right)
        {
            secondJump = false;
        }
    }

    public void OnLeft(bool left)
    {    
        info.left = left;
        if (left)
        {
            secondJump = false;
        }
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (god)
        {
            return;
        }
        // On contact with the Enemy layer, the shield absorbs the hit and is used up; without a
        // shield, OnPlayerDied is broadcast.
        if (LayerMask.LayerToName(coll.gameObject.layer) == "Enemy")
        {
            if (shield)
            {
                shield = false;
            }
            else
            {
                Messenger.Invoke("OnPlayerDied");
            }
        };
    }
    public void OnParticleCollision(GameObject other)
    {
        if (god)
        {
            return;
        }
        // The same rule applies to enemy particles hitting the player.
        if (LayerMask.LayerToName(other.layer) == "Enemy")
        {
            if (shield)
            {
                shield = false;
            }
            else
            {
                Messenger.Invoke("OnPlayerDied");
            }
        };
    }

    public void Reset()
    {
        // Clears motion, input and contact flags; state, facing, shield and secondJump are left
        // unchanged.
        rb2D.velocity = Vector2.zero;
        info.velocity = Vector2.zero;
        info.lowLevelInput = 0;
        info.down = info.left = info.right = false;
    }
}
