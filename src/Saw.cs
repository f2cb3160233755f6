using UnityEngine;

/// <summary>
/// A spinning hazard that switches to its hit sprite when the player touches it.
/// </summary>
public class Saw : MonoBehaviour {
    public Sprite sawCollided;
    private SpriteRenderer rndr;
    public float speed = 50;
	// Use this for initialization
	void Start () {
        rndr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 rotation = transform.localEulerAngles;
        // Spins clockwise at speed degrees per second, relative to its parent.
        rotation.z -= speed * Time.deltaTime;
        transform.localEulerAngles = rotation;
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            rndr.sprite = sawCollided;
        }
    }
}
