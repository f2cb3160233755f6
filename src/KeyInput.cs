/*
 * Turns keys into Messenger events: arrow presses send OnMove with -1 or 1, a release sends 0, and
 * space sends OnJump. F saves a screenshot.
 */
using UnityEngine;

public class KeyInput : MonoBehaviour
{
    static int count = 0;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            Messenger.Invoke("OnMove", 0);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Messenger.Invoke("OnMove", -1);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Messenger.Invoke("OnMove", 1);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Messenger.Invoke("OnJump");
        }

        if(Input.GetKeyDown(KeyCode.F))
        {
            // count is static, so files run Screenshot0.png, Screenshot1.png and onward across
            // scene loads.
            Application.CaptureScreenshot("Screenshot" + (count++) + ".png");
        }
    }
}
