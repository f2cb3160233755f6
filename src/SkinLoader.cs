/*
 * Builds the skin list: Awake instantiates one prefab per skin from GameManager under Root, then
 * lays the scroll content's children out one page apart along one axis. The child count of the
 * content is read after filling, so it includes the new panels only if Root is that content.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(ScrollRect))]
public class SkinLoader : MonoBehaviour
{
	public Transform Root;
	public RectTransform _container;
	public int _elementsCount;
	public ScrollRect _scrollRect;

	public GameObject SkinPfb;
	public bool Horizontal = false;

	void Awake()
	{
		_scrollRect = GetComponent<ScrollRect>();
		_fillList();
		_container = _scrollRect.content;
		_elementsCount = _container.childCount;

		SetPagePositions();
	}

	void SetPagePositions()
	{
		int width = 0;
		int height = 0;
		int offsetX = 0;
		int offsetY = 0;
		int containerWidth = 0;
		int containerHeight = 0;

		var rectTransform = _scrollRect.GetComponent<RectTransform>();
		
		if(Horizontal)
		{
			width = (int)rectTransform.rect.width;
			offsetX = width / 2;
			containerWidth = width * _elementsCount;
		}
		else
		{
			height = (int)rectTransform.rect.height;
			offsetY = height / 2;
			containerHeight = height * _elementsCount;
		}

		Vector2 newSize = new Vector2(containerWidth, containerHeight);
		_container.sizeDelta = newSize;
		Vector2 newPosition = new Vector2(containerWidth / 2, containerHeight / 2);
		_container.anchoredPosition = newPosition;
		 for (int i = 0; i < _elementsCount; i++)
		 {
		      RectTransform child = _container.transform.GetChild(i).GetComponent<RectTransform>();
		      Vector2 childPosition;
		      if (Horizontal)
		      {
		           // Horizontal example: a width of 400 and 3 items give a container 1200 wide,
		           // anchored at (600, 0), with children at -400, 0 and 400. The vertical branch
		           // mirrors this downward, and the size on the unused axis stays 0.
		           childPosition = new Vector2(i * width - containerWidth / 2 + offsetX, 0f);
		      }
		      else
		      {
		           childPosition = new Vector2(0f, -(i * height - containerHeight / 2 + offsetY));
		      }
		      child.anchoredPosition = childPosition;
		 }
	}

	void _fillList()
	{
		var list = GameManager.GetSkins();
		foreach(var item in list)
		{
			var go = Instantiate(SkinPfb);
			// Passing false keeps the prefab's local layout values under the new parent.
			go.transform.SetParent(Root.transform, false);
			var skinPanel = go.GetComponent<SkinPanel>();
			skinPanel.Init(item);
		}
	}
}
