/*
 * In-level pause dialog. Init copies music and sound flags into sliders, and slider changes write
 * them back through GameManager and save. The buttons reset timeScale to 1 before resuming,
 * restarting via Messenger messages, or leaving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseDialog : DialogSingleton<PauseDialog>
{
	public Slider music;
	public Slider sound;

	private void Start()
	{
	}

	public override void Init()
	{
		music.value = GameManager.GetMusic() ? 1 : 0;
		sound.value = GameManager.GetSound() ? 1 : 0;
	}

	public void OnMusicChanged(float value)
	{
		// The slider becomes a boolean at 0.5, so any value above half turns music on.
		if (value > 0.5f)
		{
			GameManager.SetMusic(true);
			Music.Instance.Play();
		}
		else
		{
			GameManager.SetMusic(false);
			Music.Instance.Stop();
		}

		GameManager.Save();
	}

	public void OnSoundChanged(float value)
	{
		if (value > 0.5f)
		{
			GameManager.SetSound(true);
		}
		else
		{
			GameManager.SetSound(false);
		}

		GameManager.Save();
	}

	public void OnResume()
	{
		Messenger.Invoke("OnResumed");
		Time.timeScale = 1;
		Hide();
	}

	public void OnRestart()
	{
		Time.timeScale = 1;

		Hide();
		Messenger.Invoke("OnResumed");
		Messenger.Invoke("OnPlayerRespawnedImmediately");
	}

	public void OnMenu()
	{
		LevelHelper.complexity = 0;
		Time.timeScale = 1;
		HideImmediately();

		// The Generator scene returns to Menu and logs an analytics event; any other scene returns
		// to Levels.
		if (SceneManager.GetActiveScene().name != "Generator")
		{
			SceneManager.LoadScene("Levels");
		}
		else
		{
			FlurryAnalytics.Instance.LogEvent("Generator", new Dictionary<string, string>
			{
				{ "State", "Menu" }
			});

			SceneManager.LoadScene("Menu");
		}
	}
}
