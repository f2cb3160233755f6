/*
 * Keeps a Spine skeleton in step with the player controller. Awake picks the skin for the current
 * selection, and Start subscribes to the controller's state and direction events. Each state
 * change sets the animation on track 0 and plays matching dust particles. Facing is shown by
 * mirroring the object's x scale.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonAnimation))]
public class PlayerAnimation : MonoBehaviour
{

    public PlayerController controller;
    public ParticleSystem groundParticle;
    public ParticleSystem wallParticle;
    public ParticleSystem airParticle;

    private SkeletonAnimation anim;

    // Use this for initialization

    void Awake()
    {
        Messenger.RegisterAll(this);
        anim = GetComponent<SkeletonAnimation>();
        SkinViewData data = GameManager.FindSkinViewDataById(GameManager.GetCurrentSkin());
        // When the current skin id has no view data, the skin named Uno is used; otherwise
        // data.name must match a skin in the skeleton.
        if (data == null)
        {
            anim.Skeleton.SetSkin("Uno");

        }
        else
        {
            anim.Skeleton.SetSkin(data.name);
        }
    }

    void Start()
    {
        controller.info.onStateChanged += OnStateChanged;
        controller.info.onDirectionChanged += OnDirectionChanged;
    }

    void OnStateChanged(PlayerState last, PlayerState next)
    {
        switch (next)
        {
            case PlayerState.Standing:
                // Only landing from Falling kicks up ground dust; stopping from a run does not.
                if (last == PlayerState.Falling)
                {
                    groundParticle.Play();
                }
                // StopRun plays once, and the looping Edle is queued on the same track 0.25 s
                // later.
                anim.state.SetAnimation(0, "StopRun", false);
                anim.state.AddAnimation(0, "Edle", true, 0.25f);
                break;
            case PlayerState.Falling:
                anim.state.SetAnimation(0, "Fall", true);
                break;
            case PlayerState.Jumping:
                // A jump with horizontal speed above 1, or with any input held, uses the
                // SecondJump clip. For example, velocity.x 0.5 with no input plays Jump.
                if (Mathf.Abs(controller.info.velocity.x) > 1f || Mathf.Abs(controller.info.lowLevelInput) > 0)
                {
                    anim.state.SetAnimation(0, "SecondJump", false);
                }
                else
                {
                    anim.state.SetAnimation(0, "Jump", false);
                }
                break;
            case PlayerState.WallJumping:
                wallParticle.Play();
                anim.state.SetAnimation(0, "WallJump", false);
                break;
            case PlayerState.SecondJumping:
                // Air dust plays on every second jump, and the clip is chosen the same way as for
                // a ground jump.
                airParticle.Play();
                if (Mathf.Abs(controller.info.velocity.x) > 1f || Mathf.Abs(controller.info.lowLevelInput) > 0)
                {
                    anim.state.SetAnimation(0, "SecondJump", false);
                }
                else
                {
                    anim.state.SetAnimation(0, "Jump", false);
                }
                break;
            case PlayerState.Sliding:
                anim.state.SetAnimation(0, "Slide", true);
                break;
            case PlayerState.Running:
                if (last == PlayerState.Falling)
                {
                    groundParticle.Play();
                }
                anim.state.SetAnimation(0, "Run", true);
                break;
        }
    }

    void OnDirectionChanged(int direction)
    {
        // The x scale is replaced by direction rather than multiplied, so 1 faces one way and -1
        // mirrors the skeleton.
        transform.localScale = new Vector3(direction, transform.localScale.y, transform.localScale.z);
    }
}
