/*
 * Builds the level list at startup: one copy of the panel prefab per GameManager level entry, each
 * initialised and parented under the container.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Levels : MonoBehaviour
{
	[SerializeField]
	private Transform container;
	[SerializeField]
	private GameObject panel;

	private void Start()
	{
		Fill();
	}

	private void Fill()
	{
		var levelsData = GameManager.GetLevels();

		foreach (var levelView in levelsData)
		{
			var go = Instantiate(panel);
			go.GetComponent<Panel>().Init(levelView);
			go.transform.SetParent(container, false);
		}

		// A vertical normalized position of 1 is the top, so the list opens at its first entry.
		GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
	}
}
