/*
 * One shop item: Init shows the skin sprite darkened, and lightens it and marks it unlocked only
 * when GameManager has SkinData for that id.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class SkinPanel : MonoBehaviour
{
	public SkinViewData SkinViewData;
	public SkinData SkinData;
	public bool SkinUnlocked;

	void Start()
	{
		
	}

	void Update()
	{
		
	}

	public void Init(SkinViewData skinViewData)
	{
		this.SkinViewData = skinViewData;
		this.SkinData = GameManager.FindSkinDataById(skinViewData.Id);
		GetComponent<Image>().sprite = this.SkinViewData.Sprite;
		GetComponent<Image>().color = Color.black;

		if(this.SkinData == null)
		{
			return;
		}

		Unlock();

		
	}

	/// <summary>
	/// The shop also calls this after a purchase.
	/// </summary>
	public void Unlock()
	{
		SkinUnlocked = true;
		GetComponent<Image>().color = Color.white;
	}
}
