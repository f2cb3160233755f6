using UnityEngine;

/// <summary>
/// Moves the camera onto its target after every Update; the camera keeps its own z.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance;

    public Transform Target;

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        if (Target == null)
            return;

        transform.position = new Vector3(Target.position.x, Target.position.y, transform.position.z);
    }
}
