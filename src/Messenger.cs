/*
 * Process-wide event bus keyed by event name. Handlers join as delegates through Register, or as
 * methods marked with Handler and found by reflection in RegisterAll. Invoke calls each handler of
 * the event with the given arguments through MethodInfo.Invoke. During dispatch, handlers on
 * destroyed MonoBehaviours are dropped, and handlers on inactive GameObjects are skipped unless
 * registered with playThenDisabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Messenger
{
    class GameEvent
    {
        class EventHandlerData
        {
            public bool playThenDisabled;
            public object handle;
            public MethodInfo method;
        }

        public string eventName;

        readonly List<EventHandlerData> eventHandlers = new List<EventHandlerData>();

        public void Invoke(object[] args)
        {
            // Count is read on each pass, so a handler added to this event during dispatch also
            // runs in this call.
            for (int i = 0; i < eventHandlers.Count; i++)
            {
                var h = eventHandlers[i];

                var target = h.handle as MonoBehaviour;

                // Handlers that are not MonoBehaviours (closures, static methods) always run.
                if (!(h.handle is MonoBehaviour) || target != null && !target.Equals(null))
                {
                    // activeSelf checks only the object's own flag, so a handler under an inactive
                    // parent still runs.
                    if (target == null || target.gameObject.activeSelf || h.playThenDisabled)
                    {
                        var m = h.method;


                        var p = m.GetParameters();

                        // Only the argument count is checked: Invoke("OnMove", 0) reaches
                        // OnMove(int), but Invoke("OnMove") is logged and skipped.
                        if (args.Length != p.Length)
                        {
                            Debug.LogError("Type mismatch! Event: " + eventName + " Handler: " + h.handle + " GameObject Listener: " + target?.name);
                            continue;
                        }

                        m.Invoke(h.handle, args);
                    }
                }
                else
                {
                    // A destroyed Unity object equals null while the reference remains, so its
                    // entry is removed and i steps back to visit the element moved into this slot.
                    eventHandlers.Remove(eventHandlers[i]);
                    i--;
                }
            }
        }

        public void RegisterHandler(object handler, MethodInfo method, bool playThenDisabled = false)
        {
            // The same target and method registered twice keep one entry, so calling RegisterAll
            // again on an object adds nothing.
            foreach (var eventHandlerData in eventHandlers)
            {
                if (eventHandlerData.handle == handler && eventHandlerData.method == method)
                    return;
            }

            var ed = new EventHandlerData()
            {
                handle = handler,
                method = method,
                playThenDisabled = playThenDisabled
            };

            eventHandlers.Add(ed);
        }

        public void UnregiserHandler(object handler, MethodInfo method)
        {
            foreach (var eventHandlerData in eventHandlers)
            {
                if (eventHandlerData.handle == handler && eventHandlerData.method == method)
                {
                    eventHandlers.Remove(eventHandlerData);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// AllowMultiple lets one method listen to several events, each registered separately.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class Handler : Attribute
    {
        public Handler(string eventName, bool playThenDisabled = false)
        {
            EventName = eventName;
            PlayThenDisabled = playThenDisabled;
        }

        public string EventName { get; set; }
        public bool PlayThenDisabled { get; set; }
    }

    public static bool debug = false;

    static readonly Hashtable eventsHashtable = new Hashtable();

    /// <summary>
    /// NonPublic is included so private handler methods, such as those on LevelHelper, are found.
    /// </summary>
    static BindingFlags bingingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    public static void Register(string eventName, Action action, bool playThenDisabled = false)
    {
        if (!eventsHashtable.ContainsKey(eventName))
        {
            var g = new GameEvent() { eventName = eventName };

            eventsHashtable.Add(eventName, g);
        }

        GameEvent e = ((GameEvent)eventsHashtable[eventName]);

        // Target is null for a static method, which the dispatcher then invokes with no instance.
        e.RegisterHandler(action.Target, action.Method, playThenDisabled);
    }

    public static void Unregister(string eventName, Action action)
    {
        if (!eventsHashtable.ContainsKey(eventName))
            return;

        var e = ((GameEvent)eventsHashtable[eventName]);

        e.UnregiserHandler(action.Target, action.Method);
    }

    public static void Invoke(string eventName, params object[] args)
    {
        if (debug)
        {
            Debug.Log("Messenger: " + eventName);
        }

        // An event with no registrations returns silently.
        if (!eventsHashtable.ContainsKey(eventName))
            return;

        var e = ((GameEvent)eventsHashtable[eventName]);

        e.Invoke(args);
    }

    public static void RegisterAll(object handler)
    {
        MethodInfo[] methods = handler.GetType().GetMethods(bingingFlags);

        foreach (var method in methods)
        {
            var attributes = (Handler[])method.GetCustomAttributes(typeof(Handler), true);

            if (attributes.Length != 0)
            {
                foreach (Handler attribute in attributes)
                {
                    var eventName = attribute.EventName;

                    if (!eventsHashtable.ContainsKey(eventName))
                    {
                        var g = new GameEvent() { eventName = eventName };

                        eventsHashtable.Add(eventName, g);
                    }

                    var e = ((GameEvent)eventsHashtable[eventName]);

                    e.RegisterHandler(handler, method, attribute.PlayThenDisabled);
                }
            }
        }
    }
}
