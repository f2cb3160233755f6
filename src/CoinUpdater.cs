/*
 * Shows the coin total in a Text, either set at once or tweened over half a second whenever an
 * OnCoinValueChanged message arrives.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CoinUpdater : MonoBehaviour
{
	private float _value;
	public bool FastChange = true;
	public Text Text;

	void Awake()
	{
		Messenger.RegisterAll(this);
	}

	void Start()
	{
		if(FastChange)
		{
			_fastChange();
		}
		else
		{
			OnCoinValueChanged();
		}
	}

	void _fastChange()
	{
		_value = GameManager.GetCoins();
		Text.text = "" + _value;
	}

	[Messenger.Handler("OnCoinValueChanged")]
	public void OnCoinValueChanged()
	{
		// Tweens from the shown value to the current total; with FastChange off, the first run
		// counts up from 0.
		DOTween.To(() => { return _value; }, (newValue) =>
		{
			_value = newValue;
			Text.text = "" + (int)_value;
			
		}, GameManager.GetCoins(), 0.5f)
		.SetEase(Ease.OutSine);
	}

	
}
