/*
 * Respawn point: a death message marks the player dead, and a respawn message moves the player
 * found by tag to this point and plays the spawn particles.
 */
using UnityEngine;


public class Respawn : MonoBehaviour
{
	public ParticleSystem spawn;
	private Transform player;
	private bool isDead;

	void Awake()
	{
		Messenger.RegisterAll(this);
	}

	 void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	[Messenger.Handler("OnPlayerDied")]
	void OnPlayerDied()
	{
		isDead = true;
	}

	[Messenger.Handler("OnPlayerRespawned")]
	void OnPlayerRespawned()
	{
		// A respawn with no prior death message is ignored.
		if(!isDead)
		{
			return;
		}
		isDead = false;
		if(spawn != null)
		{
			spawn.Play();
		}
		player.position = transform.position;
	}

	[Messenger.Handler("OnPlayerRespawnedImmediately")]
	void OnPlayerRespawnedImmediately()
	{
		if(spawn != null)
		{
			spawn.Play();
		}

		player.position = transform.position;
		// Moves the player without checking isDead, then broadcasts OnPlayerRespawned for other
		// listeners.
		Messenger.Invoke("OnPlayerRespawned");
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position, 0.5f);
	}
}
