/*
 * Plays an enemy's attack, detect and miss sounds through its info callbacks, subscribed in Start.
 * Each handler does nothing when sound is off or its AudioSource is unassigned, so any of the
 * three sources may be left empty.
 */
using UnityEngine;

public class EnemyAudio : MonoBehaviour {
    public EnemyBehaviour enemyBehaviour;

    public AudioSource attack;
    public AudioSource detect;
    public AudioSource miss;

	// Use this for initialization
	void Start () {
        enemyBehaviour.info.onDetect += OnDetect;
        enemyBehaviour.info.onMiss += OnMiss;
        enemyBehaviour.info.onAttack += OnAttack;
    }

    void OnAttack()
    {
        if (!GameManager.GetSound())
        {
            return;
        }
        if (attack != null)
        {
            attack.Play();
        }
    }
    void OnDetect()
    {
        if (!GameManager.GetSound())
        {
            return;
        }
        if (detect != null)
        {
            detect.Play();
        }
    }
    void OnMiss()
    {
        if (!GameManager.GetSound())
        {
            return;
        }
        if (miss != null)
        {
            miss.Play();
        }
    }
}
