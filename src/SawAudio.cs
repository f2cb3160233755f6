/*
 * Plays the saw sound when the player collides with this object, unless sound is turned off.
 */
using UnityEngine;

public class SawAudio : MonoBehaviour {
    public AudioSource saw;

	void Start () {
	
	}
    void OnCollisionEnter2D(Collision2D coll) {
        if (!GameManager.GetSound())
        {
            return;
        }
        if (coll.transform.tag == "Player") {
            saw.Play();
        }
    }
}
