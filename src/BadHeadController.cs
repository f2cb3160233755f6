/*
 * Patrols a bad head back and forth along the offset point and speeds it up when the player is
 * ahead. Start launches a coroutine that builds an endless out-and-back tween. Each leg end resets
 * the speed, reports a miss and flips the direction, while Update raycasts along the current
 * direction and calls Detect on a player hit.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class BadHeadController : EnemyBehaviour {

    public LayerMask collisionMask;

    public float speed = 2.0f;
    public float speedScale = 2.0f;

    private Vector3 startPosition;
    public Vector3 point = new Vector3(0f, 0f, 0f);

    private Sequence movement;
    private float detectionDistance;

    void Awake()
    {
        Messenger.RegisterAll(this);
        info.direction = (point.x > 0) ? Direction.Right : Direction.Left;
    }

    void Start()
    {
        StartCoroutine(UpdateMovement());
    }

    IEnumerator UpdateMovement()
    {
        // Waiting for the end of the frame lets other Start calls, such as the one in
        // BadHeadForGenerator, set point before it is read here.
        yield return new WaitForEndOfFrame();
        detectionDistance = Vector2.Distance(transform.position, point + transform.position);
        // For example, point (4, 0, 0) and speed 2 give a 4-unit path and 2 seconds per leg.
        float time = detectionDistance / speed;
        startPosition = transform.position;
        movement = DOTween.Sequence()
            .Append(transform.DOMove(point + transform.position, time).SetEase(Ease.InOutSine).OnComplete(OnPathCompleted))
            .Append(transform.DOMove(startPosition, time).SetEase(Ease.InOutSine).OnComplete(OnPathCompleted)).SetLoops(-1);
    }

    void OnPathCompleted()
    {
        // Undoes the speedScale boost from Update, so each detection speeds up only the rest of
        // the current leg.
        movement.timeScale = 1.0f;
        info.Miss();
        if (info.direction == Direction.Left)
        {
            info.ChangeDirection(Direction.Right);
        }
        else if (info.direction == Direction.Right)
        {
            info.ChangeDirection(Direction.Left);
        }
    }

    void Update()
    {
        RaycastHit2D hit = new RaycastHit2D();
        if (info.direction == Direction.Right)
        {
            hit = Physics2D.Raycast(transform.position + new Vector3(0, -0.25f, 0), Vector2.right, detectionDistance, collisionMask);
        }
        if (info.direction == Direction.Left)
        {
            hit = Physics2D.Raycast(transform.position + new Vector3(0, -0.25f, 0), Vector2.left, detectionDistance, collisionMask);
        }
        // With detection off the head never speeds up or reports a detection. Detect itself fires
        // onDetect only once until the next Miss.
        if (!hit || !info.detection)
        {
            return;
        }
        if (hit.transform.tag == "Player")
        {
            movement.timeScale = speedScale;
            info.Detect();
        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            info.onAttack();
        }
    }
}
