/*
 * Bobs the object up 20 units and back over two seconds, forever; both targets are taken from its
 * position at Start.
 */
using DG.Tweening;
using UnityEngine;

public class TapAnimation : MonoBehaviour
{
	void Start()
	{
		var sequence = DOTween.Sequence();

		var tween1 = transform.DOMove(transform.position + new Vector3(0, 20, 0), 1, false)
		.SetEase(Ease.InOutSine);

		var tween2 = transform.DOMove(transform.position, 1, false)
		.SetEase(Ease.InOutSine);

		sequence
		.Append(tween1)
		.Append(tween2)
		.SetLoops(-1)
		.Play();	
	}

	void Update()
	{

	}
}
