/*
 * Deactivates a slider at spawn when the player is the first masked collider directly to its left
 * or right, within the player's distance. Otherwise the component disables itself after this one
 * check.
 */
using UnityEngine;

[RequireComponent(typeof(BadSliderController))]
public class BadSliderDestroyer : MonoBehaviour {

    public LayerMask mask;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        RaycastHit2D leftHit = Physics2D.Raycast(transform.position, Vector2.left, Vector2.Distance(player.transform.position, transform.position), mask);
        RaycastHit2D rightHit = Physics2D.Raycast(transform.position, Vector2.right, Vector2.Distance(player.transform.position, transform.position), mask);
        if (leftHit && leftHit.transform.tag == "Player")
        {
            gameObject.SetActive(false);
        }
        if (rightHit && rightHit.transform.tag == "Player")
        {
            gameObject.SetActive(false);
            return;
        }
        enabled = false;
    }
}
