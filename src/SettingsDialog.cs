/*
 * Settings dialog that freezes the game while open. Init loads the music, sound and blood flags
 * into sliders and sets timeScale to 0. Each change saves, and OnBack restores timeScale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialog : DialogSingleton<SettingsDialog>
{
	public Slider music;
	public Slider sound;
	public Slider blood;

	private void Start()
	{
	}

	public override void Init()
	{
		music.value = GameManager.GetMusic() ? 1 : 0;
		sound.value = GameManager.GetSound() ? 1 : 0;
		// Blood is read and written on GameManager.Data directly, unlike music and sound, which
		// use getters and setters.
		blood.value = GameManager.Data.Blood ? 1 : 0;

		Time.timeScale = 0;
	}

	public void OnMusicChanged(float value)
	{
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

	public void OnBloodChanged(float value)
	{
		if (value > 0.5f)
		{
			GameManager.Data.Blood = true;
		}
		else
		{
			GameManager.Data.Blood = false;
		}

		GameManager.Save();
	}

	public void OnBack()
	{
		Time.timeScale = 1;
		Hide();
	}
}
