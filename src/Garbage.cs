/*
 * The static flag is shared by every instance and is true while the pointer is over one of these
 * elements.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Garbage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static bool destroy;

    public void OnPointerEnter (PointerEventData eventData)
    {
        destroy = true;
    }
    public void OnPointerExit (PointerEventData eventData)
    {
        destroy = false;
    }
}
