/*
 * Plays a smash sound and blood particles at the first contact point when this object hits the
 * Ground layer, then ignores further hits for readyTime seconds. Sound and blood are each gated by
 * GameManager settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Head : MonoBehaviour
{
    public ParticleSystem smash;
    public AudioSource smashSound;
    private bool isReady = true;
    public float readyTime = 0.3f;

    // Use this for initialization
    void Start() {
    }


    void OnEnable()
    {
        // Disabling the object stops a running Smash coroutine, so readiness is restored here
        // instead of staying false.
        isReady = true;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(LayerMask.LayerToName(coll.gameObject.layer) == "Ground")
        {
            // The particle position moves on every ground hit, even during the cooldown.
            smash.transform.position = coll.contacts[0].point;
            if (isReady)
            {
                StartCoroutine(Smash());
            }
        }
    }

    IEnumerator Smash()
    {
        isReady = false;
        if (GameManager.GetSound())
        {
            smashSound.Play();
        }
        if (GameManager.GetBlood())
        {
            smash.Play();
        }
        yield return new WaitForSeconds(readyTime);
        isReady = true;
    }
}
