/*
 * Snaps a scroll view to its nearest item: each frame it finds the child position closest to the
 * content, fires OnObjectChanged when that item changes, and after a drag ends glides the content
 * onto it once the scroll slows. Start jumps to the index of the current skin.
 */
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
 	private int lastElement = -1;

 	void Start()
 	{
 		scrollRect = GetComponent<ScrollRect>();
 		container = scrollRect.content;
 		elementsCount = container.childCount;
 		positions = GetPositions(container);
 		SetElement(GameManager.GetCurrentSkin());
 	}

 	void Update()
 	{
 		nearestElement = GetNearestElement();
 		// lastElement starts at -1, so the first Update always fires the event.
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
 			float swipeFactor;
 			if(Horizontal)
 			{
 				swipeFactor = scrollRect.velocity.x;
 			}
 			else
 			{
 				swipeFactor = scrollRect.velocity.y;
 			}
 			// Snapping waits until the swipe speed on the scroll axis drops below
 			// FastSwipeThreshold, which leaves fast flings to ScrollRect's own inertia.
 			if(Mathf.Abs(swipeFactor) < FastSwipeThreshold)
 			{
	 			Vector2 newPosition = positions[nearestElement];
	 			Vector2 velocity = Vector2.zero;
	            // velocity is reset to zero every frame; DecelerationRate acts as the smooth time
	            // and FastSwipeThreshold as the max speed. Within 0.5 units the content is set
	            // exactly and lerp stops.
	            container.anchoredPosition = Vector2.SmoothDamp(container.anchoredPosition, newPosition, ref velocity, DecelerationRate, FastSwipeThreshold, Time.deltaTime);
	            if (Vector2.SqrMagnitude(container.anchoredPosition - newPosition) < 0.25f) 
	            { 
	                container.anchoredPosition = newPosition; 
	                scrollRect.velocity = Vector2.zero; 
	                lerp = false; 
	            } 
 			}
        } 
 	}

 	public int GetNearestElement()
 	{
 		Vector2 curPosition = container.anchoredPosition;
 		float minDistance = float.MaxValue;
 		int nearest = 0;
 		// Squared distances are compared; ties keep the lower index, and with no elements 0 is
 		// returned.
 		for(int i = 0; i < elementsCount; i++){ float distance = Vector2.SqrMagnitude(curPosition - positions[i]);
	        if (distance < minDistance) 
	        { 
	            minDistance = distance; 
	            nearest = i; 
	        } 
	    }
	    return nearest;
 	}

 	public void SetElement(int index)
 	{
 		// Out-of-range indices are clamped, e.g. 7 with 5 items becomes 4.
 		index = Mathf.Clamp(index, 0, elementsCount - 1);
 		container.anchoredPosition = positions[index];
 	}

 	public void OnBeginDrag (PointerEventData eventData) 
 	{ 
        lerp = false; 
    } 
    public void OnEndDrag (PointerEventData eventData) 
    { 
        lerp = true; 
    }
  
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
