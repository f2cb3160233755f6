/*
 * Swaps to the collided sprite when the player collides with the spike, using the renderer cached
 * in Start.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    public Sprite SpriteCollided;
    private SpriteRenderer rndr;
    // Use this for initialization
    void Start()
    {
        rndr = GetComponent<SpriteRenderer>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            rndr.sprite = SpriteCollided;
        }
    }
}
