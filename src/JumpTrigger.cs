/*
 * Broadcasts the OnJump message when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
	    if (coll.tag == "Player")
	    {
	        Messenger.Invoke("OnJump");
	    }
	}
}
