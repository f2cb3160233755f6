/*
 * Moves the object at constant speed to its start plus point and back, forever. With the defaults
 * each leg takes 6 / 5 = 1.2 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SawMover : MonoBehaviour {

    public Vector3 point = new Vector3(6f, 0f, 0f);
    public float speed = 5f;

	void Start () {
        float time = point.magnitude / speed;
        Vector3 startPosition = transform.position;
        DOTween.Sequence().Append(transform.DOMove(startPosition + point, time).SetEase(Ease.Linear)).Append(transform.DOMove(startPosition, time).SetEase(Ease.Linear)).SetLoops(-1);
    }
}
