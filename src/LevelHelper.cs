/*
 * Runs one level scene through Messenger events. On OnPlayerDied it hides the player and scatters
 * a head and body parts, and the next jump or move key respawns the player through
 * OnPlayerRespawned. On OnGameEnded it freezes time. For hand-made levels it then opens and saves
 * the next level before showing the completion dialog; generated levels show a separate dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using DialogSystem;
using UnityEngine.UI;

public class LevelHelper : MonoBehaviour
{
    [SerializeField]
    ParticleSystem dead;

    [SerializeField]
    GameObject head;

    [SerializeField]
    GameObject parts;

    GameObject player;
    PlayerController playerController;

    bool isDead;

    public AudioSource die;

	public bool building;
	public bool generator;

	/// <summary>
	/// Static, so it persists across scene loads: each Awake adds 0.05 while it is below 1, so it
	/// climbs per loaded level and stops near 1.
	/// </summary>
	public static float complexity = 0;

    void Awake()
    {
        if (complexity < 1)
        {
            complexity += 0.05f;
        }

        Messenger.RegisterAll(this);

        GameManager.SetDieCount(0);
        GameManager.SetCoinCount(0);
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        CameraFollow.Instance.Target = player.transform;
        playerController = player.GetComponent<PlayerController>();        
    }

    [Messenger.Handler("OnPlayerDied")]
    void OnPlayerDied()
    {
        GameManager.SetDieCount(GameManager.GetDieCount() + 1);

        Die();
    }
    
    [Messenger.Handler("OnJump")]
    void OnJump()
    {
        // Only a dead player reacts. Respawn goes through the Messenger, so every
        // OnPlayerRespawned listener runs, not just this one.
        if (!isDead)
            return;

        Messenger.Invoke("OnPlayerRespawned");
    }

    [Messenger.Handler("OnMove")]
    void OnMove(int side)
    {
        // side 0 is the key release sent by KeyInput, so letting go of an arrow doesn't respawn.
        if (!isDead || side == 0)
            return;

        Messenger.Invoke("OnPlayerRespawned");
    }

    void Die()
    {
        isDead = true;

        // Velocity is read before the player is deactivated. The head inherits it exactly, and
        // each part gets it scaled by 1 to 3.
        Vector2 velocity = player.GetComponent<Rigidbody2D>().velocity;

        player.SetActive(false);
        parts.SetActive(true);

        for (int i = 0; i < parts.transform.childCount; i++)
        {
            Transform p = parts.transform.GetChild(i);

            p.transform.position = player.transform.position;
            p.GetComponent<Rigidbody2D>().velocity = velocity * UnityEngine.Random.Range(1.0f, 3.0f);
            p.GetComponent<Rigidbody2D>().rotation = UnityEngine.Random.Range(-15f, 15f);
        }

        head.transform.position = player.transform.position;
        head.GetComponent<Rigidbody2D>().velocity = velocity;

        CameraFollow.Instance.Target = head.transform;

        dead.transform.position = player.transform.position + new Vector3(0, -0.5f, 0);
        dead.Play();

        if(GameManager.GetSound())
            die.Play();
    }

    [Messenger.Handler("OnPlayerRespawned")]
    void OnPlayerRespawned()
    {
        if (!isDead)
            return;

        isDead = false;

        parts.SetActive(false);

        player.SetActive(true);
        playerController.Reset();

        CameraFollow.Instance.Target = player.transform;
    }

    [Messenger.Handler("OnPaused")]
    void OnPaused()
    {
        Time.timeScale = 0;

        DialogSingleton<PauseDialog>.Instance.Show();
    }

    [Messenger.Handler("OnGameEnded")]
    void OnGameEnded()
    {
        Time.timeScale = 0;
        
        FlurryAnalytics.Instance.LogEvent("Statistic", new Dictionary<string, string> { { "Completed", "LevelID: " + GameManager.GetCurrentLevel() } });

        // NextLevelId is set even when it is -1 (no next level). The save is written only when a
        // next level exists.
        if (!generator)
        {
            int levelId = GameManager.GetNextLevelId();

            GameManager.Data.NextLevelId = levelId;

            if (levelId != -1)
            {
                GameManager.OpenLevel(levelId);
                GameManager.SetCurrentLevel(levelId);
                GameManager.Save();
            }
			
            DialogSingleton<CompletedDialog>.Instance.Show();
        }
        else
        {
            DialogSingleton<CompletedGeneratorDialog>.Instance.Show();
        }
    }
}
