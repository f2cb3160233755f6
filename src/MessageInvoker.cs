/*
 * Lets UI elements raise Messenger events and UnityEvents without code. The Invoke overloads
 * broadcast eventName with zero or one argument, and the pointer handlers fire the matching
 * UnityEvent. touching is set by pointer down or enter and cleared by up or exit, and onMove fires
 * only while it is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MessageInvoker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IMoveHandler, IPointerEnterHandler, IPointerExitHandler
{
    public string eventName;

    public UnityEvent onDown;
    public UnityEvent onMove;
    public UnityEvent onUp;
    public UnityEvent onEnter;
    public UnityEvent onExit;
    bool touching;

    // Use this for initialization
    void Start()
    {

    }

    public void Invoke()
    {
        Messenger.Invoke(eventName);
    }

    /// <summary>
    /// These overloads let inspector events pass an int, string or float; Messenger then needs
    /// handlers taking exactly one parameter.
    /// </summary>
    public void Invoke(int value)
    {
        Messenger.Invoke(eventName, value);
    }

    public void Invoke(string value)
    {
        Messenger.Invoke(eventName, value);
    }

    public void Invoke(float value)
    {
        Messenger.Invoke(eventName, value);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        touching = true;
        onDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        touching = false;
        onUp.Invoke();
    }

    public void OnMove(AxisEventData eventData)
    {
        if (!touching)
            return;

        onMove.Invoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        touching = true;
        onEnter.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        touching = false;
        onExit.Invoke();
    }
}
