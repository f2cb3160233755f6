/*
 * One level button: Init looks up saved data by id and, if found, shows the label and hides the
 * locker; LoadLevel then sets the current level and loads its scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Panel : MonoBehaviour
{
	[SerializeField]
	private Text text;
	[SerializeField]
	private GameObject locker;

	private LevelViewData levelViewData;
	private LevelData levelData;

	private void Start()
	{
	}

	public void Init(LevelViewData levelView)
	{
		levelViewData = levelView;
		levelData = GameManager.FindLevelDataById(levelView.Id);

		if (levelData == null)
		{
			return;
		}
		text.gameObject.SetActive(true);
		locker.SetActive(false);
		text.text = levelView.Text;
	}

	public void LoadLevel()
	{
		if (levelData == null)
		{
			return;
		}
		GameManager.SetCurrentLevel(levelViewData.Id);
		SceneManager.LoadScene(levelViewData.Scene);
	}
}
