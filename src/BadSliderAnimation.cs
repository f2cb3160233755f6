/*
 * Reacts to a slider's detection callbacks. On detect it stretches the object and starts the move
 * particles; on a miss it restores the scale and stops them.
 */
using UnityEngine;
using DG.Tweening;

public class BadSliderAnimation : MonoBehaviour {

    public BadSliderController controller;
    public ParticleSystem movePaticle;

    void Start()
    {
        controller.info.onDetect += OnPlayerDetected;
        controller.info.onMiss += OnPlayerFailure;
    }

    void OnPlayerDetected()
    {
        gameObject.transform.DOScale(new Vector3(0.9f, 1.1f, 1), 0.25f);
        movePaticle.Play();
    }

    void OnPlayerFailure()
    {
        gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
        movePaticle.Stop();
    }
}
