/*
 * Forwards every 2D trigger enter, stay and exit on this object's required box collider to events
 * assigned in the inspector; the touching collider is not passed on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;

[RequireComponent(typeof(BoxCollider2D))]
public class Checker: MonoBehaviour
{
    public UnityEvent OnEnter;
    public UnityEvent OnStay;
    public UnityEvent OnExit;

    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        OnEnter.Invoke();
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        OnStay.Invoke();
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        OnExit.Invoke();
    }
}
