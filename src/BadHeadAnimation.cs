/*
 * Drives a bad head's visuals from its controller's info callbacks, subscribed in Start. It
 * squashes the object on detection, restores its scale on a miss, swaps to the collided sprite on
 * attack and mirrors the body when the facing changes.
 */
using UnityEngine;
using DG.Tweening;

public class BadHeadAnimation : MonoBehaviour {

    public BadHeadController controller;
    public Transform body;
    public Sprite sawCollided;
    public SpriteRenderer rndr;

    void Start()
    {
        controller.info.onDirectionChanged += OnDirectionChanged;
        controller.info.onDetect += OnPlayerDetected;
        controller.info.onMiss += OnPlayerFailure;
        controller.info.onAttack += OnAttack;
    }

    void OnPlayerDetected()
    {
        gameObject.transform.DOScale(new Vector3(1.1f, 0.9f, 1), 0.25f);
    }

    void OnPlayerFailure()
    {
        gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
    }

    void OnAttack()
    {
        rndr.sprite = sawCollided;
    }

    void OnDirectionChanged(Direction direction)
    {
        // A change to either Left or Right negates x, so each turn mirrors the body, while None
        // leaves it unchanged.
        Vector3 scale = body.localScale;
        if (direction == Direction.Left)
        {
            scale.x = -scale.x;
        }
        if (direction == Direction.Right)
        {
            scale.x = -scale.x;
        }
        body.localScale = scale;
    }
}
