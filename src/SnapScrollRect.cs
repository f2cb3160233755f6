using UnityEngine;
 using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
 using UnityEngine.EventSystems;
  
 [RequireComponent(typeof(ScrollRect))]
 public class SnapScrollRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler
 {
 	[System.Serializable]
	public class ObjectEvent : UnityEvent<GameObject> {}

 	public ObjectEvent OnObjectChanged;

 	public bool Horizontal = true; 
 	[Range(0,1)]
 	public float DecelerationRate = 5.0f;
 	public int FastSwipeThreshold = 100; 
 	private bool lerp = false;
  
 	private ScrollRect scrollRect; 
 	private RectTransform container; 
 	private int elementsCount;
 	public List<Vector2> positions;
 	private int nearestElement;
 	/// <summary>
 	/// -1 makes OnObjectChanged fire on the first Update.
 	/// </summary>
 	private int lastElement = -1;

 	void Start()
 	{
 		scrollRect = GetComponent<ScrollRect>();
 		container = scrollRect.content;
 		elementsCount = container.childCount;
 		positions = GetPositions(container);
 		// The current skin id is used directly as an element index and is clamped.
 		SetElement(GameManager.GetCurrentSkin());
 	}

 	void Update()
 	{
 		nearestElement = GetNearestElement();
 		if(nearestElement != lastElement)
 		{
 			if(OnObjectChanged != null)
 			{
 				OnObjectChanged.Invoke(container.transform.GetChild(nearestElement).gameObject);
 			}

 			lastElement = nearestElement;
 		}

 		if(lerp)
 		{
 			float __swipeFactor;
 			if(Horizontal)
 			{
 				__swipeFactor = scrollRect.velocity.x;
 			}
 			else
 			{
 				__swipeFactor = scrollRect.velocity.y;
 			}
 			// Snapping waits until the released scroll slows below FastSwipeThreshold, so
 			// ScrollRect inertia carries fast swipes.
 			if(Mathf.Abs(__swipeFactor) < FastSwipeThreshold)
 			{
	 			Vector2 __newPosition = positions[nearestElement];
	 			// Velocity is reset every frame, so SmoothDamp builds no momentum.
	 			// DecelerationRate acts as smooth time and FastSwipeThreshold as maximum speed.
	 			Vector2 __velocity = Vector2.zero;
	            container.anchoredPosition = Vector2.SmoothDamp(container.anchoredPosition, __newPosition, ref __velocity, DecelerationRate, FastSwipeThreshold, Time.deltaTime);
	            // Within 0.5 units the content is placed exactly and inertia is cleared, which
	            // ends the snap.
	            if (Vector2.SqrMagnitude(container.anchoredPosition - __newPosition) < 0.25f) 
	            { 
	                container.anchoredPosition = __newPosition; 
	                scrollRect.velocity = Vector2.zero; 
	                lerp = false; 
	            } 
 			}
        } 
 	}

 	public int GetNearestElement()
 	{
 		Vector2 __curPosition = container.anchoredPosition;
 		float __minDistance = float.MaxValue;
 		int __nearestElement = 0;
 		// Ties keep the lower index. With no children it returns 0.
 		for(int __i = 0; __i < elementsCount; __i++){ float __distance = Vector2.SqrMagnitude(__curPosition - positions[__i]);
	        if (__distance < __minDistance) 
	        { 
	            __minDistance = __distance; 
	            __nearestElement = __i; 
	        } 
	    }
	    return __nearestElement;
 	}

 	public void SetElement(int index)
 	{
 		// Needs at least one element. positions[index] is the offset that centres that child.
 		index = Mathf.Clamp(index, 0, elementsCount - 1);
 		container.anchoredPosition = positions[index];
 	}

 	/// <summary>
 	/// Dragging cancels snapping, and release starts it again.
 	/// </summary>
 	public void OnBeginDrag (PointerEventData eventData) 
 	{ 
        lerp = false; 
    } 
    public void OnEndDrag (PointerEventData eventData) 
    { 
        lerp = true; 
    }
  
 	/// <summary>
 	/// Reverse order, matching ScaleScrollRect.GetPositions.
 	/// </summary>
 	private List<Vector2> GetPositions(Transform tform)
 	{
		List<Vector2> positions = new List<Vector2>();
		for(int i=tform.childCount-1; i>=0; i--)
		{
			positions.Add(tform.GetChild(i).localPosition);
		}
		return positions;
 	}
 }
