/*
 * Fits a generated bad head to its surroundings. Awake turns detection on for roughly one head in
 * four. Start measures the free run to the ground ahead and picks a patrol length from it. It
 * deactivates the head if the run is too short, ends at an enemy, or the new path would reach the
 * player.
 */
using UnityEngine;

[RequireComponent(typeof(BadHeadController))]
public class BadHeadForGenerator : MonoBehaviour {

    public LayerMask groundMask;
    public LayerMask mask;
    public float minDistance = 6;
    void Awake()
    {
        GetComponent<BadHeadController>().info.detection = Random.Range(0f, 1f) > 0.75f;
    }
    void Start()
    {
        Vector2 dir = (GetComponent<BadHeadController>().point.x > 0) ? Vector2.right : Vector2.left;
        RaycastHit2D groundHit = Physics2D.Raycast(transform.position, dir, Mathf.Infinity, groundMask);

        // A missed ray has distance 0, which falls below minDistance and short-circuits before
        // transform is read.
        float distance = groundHit.distance;
        if (distance < minDistance || groundHit.transform.tag == "Enemy")
        {
            gameObject.SetActive(false);
            return;
        }
        float max = distance - 1;
        float sigma = max / 2;
        float val = ExtendedRandom.NextGaussian(max, sigma);
        // Draws past max are reflected back below it. With distance 11, max is 10, and a draw of
        // 13 becomes 7. Anything under minDistance 6, such as 3, falls back to 10.
        float newDistance = val > max ? max * 2 - val : val;
        newDistance = newDistance < minDistance ? max : newDistance;
        RaycastHit2D playerHit = Physics2D.Raycast(transform.position, dir, newDistance, mask);
        // With the default minDistance of 6, newDistance is at least 5, so point keeps the sign
        // the controller's Awake used to pick its direction.
        GetComponent<BadHeadController>().point = newDistance * dir;
        if (playerHit && playerHit.transform.tag == "Player")
        {
            gameObject.SetActive(false);
            return;
        }
        enabled = false;
    }
}
