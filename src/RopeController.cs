/*
 * When the player enters the trigger, sets this body's x velocity to the player's x velocity times
 * strength (e.g. 5 becomes 5.5) and keeps its own y.
 */
using UnityEngine;
 
 [RequireComponent(typeof(Rigidbody2D))]
 public class RopeController : MonoBehaviour
 {
 	Rigidbody2D rg2D;
	public float strength = 1.1f;
 	void Awake()
 	{
 		rg2D = GetComponent<Rigidbody2D>();
 	}
 
 	void OnTriggerEnter2D(Collider2D coll)
 	{
 		if(coll.gameObject.tag == "Player")
 		{
 			rg2D.velocity = new Vector2(coll.attachedRigidbody.velocity.x * strength, rg2D.velocity.y);
 		}
 	}
 }
