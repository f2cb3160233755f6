/*
 * Polls the CnControls virtual buttons each frame and forwards them to the PlayerController. Right
 * wins over Left, no button sends 0, and Jump fires only on the frame it is pressed.
 */
using UnityEngine;
using CnControls;

[RequireComponent(typeof(PlayerController))]
public class ExtandedPlayerControl : MonoBehaviour
{
    private PlayerController controller;

    void Start()
    {
        controller = GetComponent<PlayerController>();
    }

    void Update()
    {
        if (CnInputManager.GetButton("Right"))
        {
            controller.Move(1);
        }
        else if (CnInputManager.GetButton("Left"))
        {
            controller.Move(-1);
        }
        else
        {
            controller.Move(0);
        }
        if (CnInputManager.GetButtonDown("Jump"))
        {
            controller.Jump();
        }
    }
}
