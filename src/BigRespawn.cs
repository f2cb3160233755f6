/*
 * Turns a tap into a respawn: after an OnPlayerDied message, the next pointer press sends
 * OnPlayerRespawned once, then clears the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BigRespawn : MonoBehaviour, IPointerDownHandler {

	private bool isDead;

	private void Awake()
	{
		Messenger.RegisterAll(this);
	}

	[Messenger.Handler("OnPlayerDied", false)]
	private void OnPlayerDied()
	{
		isDead = true;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (isDead)
		{
			Messenger.Invoke("OnPlayerRespawned");
		}
		isDead = false;
	}
}
