/*
 * Shop screen controller: tracks the skin panel currently selected, refreshes its name, price and
 * Buy/Select buttons, and handles buying, selecting and leaving. OnObjectChanged must run before
 * any refresh, since every button path reads currentSkinPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopHelper : MonoBehaviour
{
	public Text SkinName;
	public Text Price;
	public GameObject PricePanel;
	public GameObject Buy;
	public GameObject Select;
	SkinPanel currentSkinPanel;

	void Start()
	{
		StartCoroutine(WaitForEndOfFrame());
	}

	public void OnObjectChanged(GameObject current)
	{
		currentSkinPanel = current.GetComponent<SkinPanel>();
		_updateShop();
	}

	public void OnBuyClick()
	{
		// OpenSkin decides whether the purchase succeeds; on success the skin is unlocked, made
		// current and saved, and OnCoinValueChanged lets coin displays animate the new total.
		if(GameManager.OpenSkin(currentSkinPanel.SkinViewData.Id))
		{
			currentSkinPanel.Unlock();
			GameManager.SetCurrentSkin(currentSkinPanel.SkinViewData.Id);
         	GameManager.Save();
      		_updateShop();
      		Messenger.Invoke("OnCoinValueChanged");
		}
	}

	public void OnSelectClick()
	{
		GameManager.SetCurrentSkin(currentSkinPanel.SkinViewData.Id);
        GameManager.Save();
 
      	_updateShop();
	}

	void _updateShop()
	{
		SkinName.text = currentSkinPanel.SkinViewData.GetName();
      	// An unlocked skin hides Buy and the price, and shows Select only when it is not already
      	// the current skin.
      	if(currentSkinPanel.SkinUnlocked)
      	{
      		Buy.SetActive(false);
      		PricePanel.SetActive(false);
      		if(GameManager.GetCurrentSkin() == currentSkinPanel.SkinViewData.Id)
      		{
      			Select.SetActive(false);
      		}
      		else
      		{
      			Select.SetActive(true);
      		}
      	}
      	else
      	{
      		Price.text = "" + currentSkinPanel.SkinViewData.Price;
      		Select.SetActive(false);
      		Buy.SetActive(true);
      		PricePanel.SetActive(true);
      	}
	}

	IEnumerator WaitForEndOfFrame()
   	{
   		yield return new WaitForEndOfFrame();
   		_updateShop();
   	}

   	public void OnBackClick()
   	{
   		SceneManager.LoadScene("Menu");
   	}
}
