/*
 * Spawns a copy of prefab when the pointer goes down on this UI element and destroys it on pointer
 * up. If the pointer left the element in between, the copy stays.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Drag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    //manages the toggle & moving of the drag hand thingy.

    public GameObject prefab;
    private GameObject temp;
    
    /// <summary>
    /// touch is set between pointer down and up, and Update calls Move on every frame while it is
    /// set.
    /// </summary>
    private bool touch = false;
    private bool destroy = false;

    void Start() { }
    void Update()
    {
        if (touch)
        {
            Move();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        touch = true;
        destroy = true;
        temp = Instantiate(prefab);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        touch = false;
        if(destroy)
        {
            Destroy(temp);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        destroy = false;
    }

    public void Move()
    {
    }
}
