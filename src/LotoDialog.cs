/*
 * Runs a spin-the-arrow prize dialog. On first open, Init resets the arrow and starts a spin whose
 * outcome is decided up front from winPropability. The tween then ends in OnWin, which unlocks a
 * random skin, saves, and opens the initiating chest, or in OnLose. A finished rewarded ad plays
 * the TryAgain animation and spins again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LotoDialog : DialogSingleton<LotoDialog>
{
	public RectTransform arrow;
	public Animation anim;
	public float winPropability;
	public Image preview;
	public Text text;

	[HideInInspector]
	public Chest initiator;

	public bool firstOpen = true;

	private void Start()
	{
	}

	public void OnResume()
	{
		Time.timeScale = 1;
		Hide();
	}

	public override void Init()
	{
		if (firstOpen)
		{
			arrow.eulerAngles = Vector3.zero;
			RotateLoto();
		}
	}

	public override void Show()
	{
		base.Show();

		if (firstOpen)
		{
			StartCoroutine(anim.Play("Reset", false));
		}
	}


	public void RotateLoto()
	{
		var win = Random.value < winPropability;
		const int rotateMultiplier = 10;

		// A win lands between 180 and 360 degrees and a loss between 0 and 180. For example, a win
		// with Random.value 0.5 gives 270, and ten full turns add 3600, making 3870.
		var value = win ? Random.value * 180 + 180 : Random.value * 180;
		print("Win - " + win + " Value - " + value);

		value += rotateMultiplier*360;
		// SetUpdate(true) runs the half-second pause and the 5–10 s spin on unscaled time, so they
		// still play while timeScale is 0.
		DOTween.Sequence()
			.AppendInterval(0.5f)
			.Append(arrow.DORotate(-new Vector3(0, 0, value) - arrow.eulerAngles, Random.Range(0.5f, 1) * rotateMultiplier, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuart))
			.AppendCallback(() =>
			{
				if (win)
				{
					OnWin();
				}
				else
				{
					OnLose();
				}
			})
			.SetUpdate(true);
	}

	public void OnWin()
	{
		StartCoroutine(anim.Play("Win", false));

		var data = GameManager.OpenRandomSkin();

		GameManager.Save();
		text.text = data.GetName();
		preview.sprite = data.Sprite;
		initiator.Open();
	}

	public void OnLose()
	{
		StartCoroutine(anim.Play("Lose", false));
	}

	public void OnTryAgain()
	{
		if (Advertisement.IsReady("rewardedSkinVideo"))
		{
			var options = new ShowOptions { resultCallback = AdCallbackHandler };
			Advertisement.Show("rewardedSkinVideo", options);
		}
		else
		{
			print("NOADS");
		}
	}

	private void AdCallbackHandler(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("Ad Finished. Rewarding player...");
				StartCoroutine(anim.Play("TryAgain", false, RotateLoto));
				break;
			case ShowResult.Skipped:
				Debug.Log("Ad Skipped");
				break;
			case ShowResult.Failed:
				Debug.Log("Ad failed");
				break;
		}
	}
}
