/*
 * Scales each scroll item by how close the content's position is to that item's recorded position,
 * using an animation curve; items beyond the range get the curve's first key value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

 [RequireComponent(typeof(ScrollRect))]
 public class ScaleScrollRect : MonoBehaviour
 {
 	public List<Vector2> positions;
 	public float DistanceForScale = 1;
 	public AnimationCurve ScaleCurve;

 	private float _defaultDistance;
 	private RectTransform container;

 	void Start()
 	{
 		container = GetComponent<ScrollRect>().content;
 		// Positions are stored last child first.
 		positions = GetPositions(container);
 		var rectTransform = GetComponent<ScrollRect>().GetComponent<RectTransform>();
 		_defaultDistance = rectTransform.rect.width;
 	}

 	void Update()
 	{
 		var containerPos = container.anchoredPosition;
 		for(var i=0; i != positions.Count; ++i)
 		{
 			var posDiff = containerPos - positions[i];
 			// With a view 400 wide and DistanceForScale 1, an offset of 100 evaluates the curve at
 			// 0.75; at 400 or more, the first key's value is used instead.
 			var scale = ScaleCurve.Evaluate(1.0f - posDiff.magnitude/(_defaultDistance * DistanceForScale));
 			var min = ScaleCurve.keys[0].value;
 			if(posDiff.magnitude < _defaultDistance * DistanceForScale)
	 		{
				container.transform.GetChild(i).GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
	 		}
	 		else
	 		{
	 			container.transform.GetChild(i).GetComponent<RectTransform>().localScale = new Vector3(min, min, min);
	 		}
 		}
 	}

 	public List<Vector2> GetPositions(Transform tform)
 	{
		List<Vector2> positions = new List<Vector2>();
		for(int i=tform.childCount-1; i>=0; i--)
		{
			positions.Add(tform.GetChild(i).localPosition);
		}
		return positions;
 	}
 }
