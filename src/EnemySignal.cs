/*
 * Colours an enemy's signal sprite, tweening to the detect colour on detection and the miss colour
 * on a miss. When detection is off it sets the noActive colour and subscribes to nothing.
 */
using UnityEngine;
using DG.Tweening;

public class EnemySignal : MonoBehaviour
{
    public EnemyBehaviour enemyBehaviour;
    public SpriteRenderer signal;
    public Color detect = Color.red;
    public Color miss = Color.green;
    public Color noActive = new Color(1f, .5f, 0, 1f);

    void Start() {
        if (!enemyBehaviour.info.detection)
        {
            signal.color = noActive;
            return;
        }
        enemyBehaviour.info.onDetect += OnPlayerDetected;
        enemyBehaviour.info.onMiss += OnPlayerFailure;
    }

    void OnPlayerDetected()
    {
        signal.DOColor(detect, 0.25f);
    }

    void OnPlayerFailure()
    {
        signal.DOColor(miss, 0.25f);
    }
}
