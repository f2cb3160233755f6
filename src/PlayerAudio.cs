/*
 * Plays player sounds from two sources: Step events in the Spine animation and state changes from
 * the controller. Nothing plays while GameManager.GetSound() is false. The slide loop is stopped
 * on every state change before the new state's sound plays, and again on pause or death.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class PlayerAudio : MonoBehaviour
{

    public PlayerController controller;
    public SkeletonAnimation animation;
    public AudioSource step;
    public AudioSource jump;
    public AudioSource slide;

    void Awake()
    {
        Messenger.RegisterAll(this);
    }

    void Start()
    {
        animation.state.Event += StateOnEvent;
        controller.info.onStateChanged += OnStateChanged;
    }

    void StateOnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (!GameManager.GetSound())
        {
            return;
        }
        if (e.Data.Name == "Step")
        {
            step.Play();
        }
    }

    void OnStateChanged(PlayerState last, PlayerState next)
    {
        if (!GameManager.GetSound())
        {
            return;
        }
        // Stopping first means a slide sound lasts only while the state stays Sliding.
        slide.Stop();
        switch (next)
        {
            case PlayerState.Standing:
                // Landing from Falling into Standing plays one step; landing into Running plays
                // nothing here.
                if (last == PlayerState.Falling)
                {
                    step.Play();
                }
                break;
            case PlayerState.Falling:
                break;
            case PlayerState.Jumping:
                // Ground, wall and air jumps all share the one jump clip.
                jump.Play();
                break;
            case PlayerState.WallJumping:
                jump.Play();
                break;
            case PlayerState.SecondJumping:
                jump.Play();
                break;
            case PlayerState.Sliding:
                slide.Play();
                break;
            case PlayerState.Running:
                break;
        }
    }

    [Messenger.Handler("OnPaused", false)]
    [Messenger.Handler("OnPlayerDied", false)]
    public void OnPlayerDied()
    {
        slide.Stop();
    }
}
