/*
 * A bobbing coin. Start waits a random delay of 0 to 1 second so coins move out of step, then
 * loops an up-down tween. The first player touch plays the sound if enabled, adds a coin, hides
 * the coin and plays its burst.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Coin : MonoBehaviour {
    public float amplitude;
    public float duration;
    private bool isCollected = false;

    public ParticleSystem die;

    public AudioSource bip;

    void Awake()
    {
        Messenger.RegisterAll(this);
    }
	void Start () {
        StartCoroutine(FlyWithDelay(Random.value));
	}

    IEnumerator FlyWithDelay(float delay) {
        yield return new WaitForSeconds(delay);
        
        Vector3 amplitudeVector = new Vector3(0, amplitude, 0);
        // Shifting down by half the amplitude centres the bob on the placed spot, so amplitude 1
        // at y 5 swings between 4.5 and 5.5.
        Vector3 pos = transform.position - amplitudeVector/2.0f;
        transform.position = pos;
        DOTween.Sequence().Append(transform.DOMove(pos + amplitudeVector, duration / 2.0f).SetEase(Ease.InOutSine)).Append(transform.DOMove(pos, duration / 2.0f).SetEase(Ease.InOutSine)).SetLoops(-1);
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (isCollected || coll.tag != "Player")
        {
            return;
        }
        if (GameManager.GetSound())
        {
            bip.Play();
        }
        // This flag blocks a second collection if another trigger arrives before the collider is
        // disabled.
        isCollected = true;
        GameManager.AddCoins(1);
        GameManager.SetCoinCount(GameManager.GetCoinCount() + 1);
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;
        die.Play();
    }
}
