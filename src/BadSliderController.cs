/*
 * Moves a slider enemy in FixedUpdate. On each side it measures the free run from a point one unit
 * below, looks for the player on the target mask within that run, and pushes toward whichever side
 * sees the player. Without a sighting it reports a miss, clears the direction and damps the x
 * velocity. The velocity is then capped at speed and zeroed while down is set.
 */
using UnityEngine;
using DG.Tweening;

public class BadSliderController : EnemyBehaviour {
    public float speed = 6f;
    /// <summary>
    /// Multiplier applied to the x velocity on each physics step with no player in sight; a value
    /// below 1 slows the slider.
    /// </summary>
    public float dump;
    public float runAcceleration;

    public LayerMask target;



    private Rigidbody2D rb2D;

    public bool down = false;


    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }
    void FixedUpdate()
    {
        Vector3 velocity = rb2D.velocity;
        float distanceLeft = Physics2D.Raycast(transform.position - new Vector3(0, 1, 0), Vector2.left).distance;
        float distanceRight = Physics2D.Raycast(transform.position - new Vector3(0, 1, 0), Vector2.right).distance;
        RaycastHit2D left = Physics2D.Raycast(transform.position, Vector2.left, distanceLeft, target);
        RaycastHit2D right = Physics2D.Raycast(transform.position, Vector2.right, distanceRight, target);
        if (left && left.transform.tag == "Player")
        {
            info.Detect();
            info.ChangeDirection(Direction.Left);
        }
        // If both sides see the player, this runs last, so Right wins.
        if (right && right.transform.tag == "Player")
        {
            info.Detect();
            info.ChangeDirection(Direction.Right);
        }
        if (!left || left.transform.tag != "Player") { 
            if (!right || right.transform.tag != "Player")
            {
                info.Miss();
                info.ChangeDirection(Direction.None);
                velocity.x = velocity.x * dump;
            }
        }
        if (info.direction == Direction.Right)
        {
            rb2D.AddForce(new Vector2(runAcceleration, 0));
        }
        if (info.direction == Direction.Left)
        {
            rb2D.AddForce(new Vector2(-runAcceleration, 0));
        }

        // Capping comes after damping, so with speed 6 an x velocity of 7.5 becomes 6.
        if (velocity.x > speed)
        {
            velocity.x = speed;
        }
        if (velocity.x < -speed)
        {
            velocity.x = -speed;
        }
        if (down)
        {
            velocity.x = 0;
        }
        rb2D.velocity = velocity;
    }

    public void OnDown(bool down)
    {
        this.down = down;
    }
}
