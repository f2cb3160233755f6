/*
 * Tracks whether the player is dead through the OnPlayerDied and OnPlayerRespawned message
 * handlers. A pointer down while dead invokes OnPlayerRespawned, and presses while alive are
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RespawnButton : MonoBehaviour, IPointerDownHandler {
    public bool isDead;
	// Use this for initialization
	void Awake () {
        Messenger.RegisterAll(this);
	}
    [Messenger.Handler("OnPlayerDied")]
    public void OnPlayerDead() {
        isDead = true;
    }
    [Messenger.Handler("OnPlayerRespawned")]
    public void OnPlayerRespawned()
    {
        isDead = false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isDead)
        {
            Messenger.Invoke("OnPlayerRespawned");
        }
    }
}
