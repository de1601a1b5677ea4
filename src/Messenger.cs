using System;
using System.Collections.Generic;

/// <summary>
/// Named game events (e.g. "event_unlock_level"). Listeners are kept per event name and called in
/// the order they were added.
/// </summary>
public static class Messenger
{
    static Dictionary<string, Action> s_events = new Dictionary<string, Action>();

    public static void AddListener(string eventType, Action handler)
    {
        Action current;
        s_events.TryGetValue(eventType, out current);
        s_events[eventType] = current + handler;
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        Action current;
        if (s_events.TryGetValue(eventType, out current))
        {
            current -= handler;
            if (current == null)
                s_events.Remove(eventType);
            else
                s_events[eventType] = current;
        }
    }

    public static void Broadcast(string eventType)
    {
        Action current;
        if (!s_events.TryGetValue(eventType, out current) || current == null)
            return;
        // The list is taken first, so listeners may add or remove themselves while it runs.
        foreach (Action handler in current.GetInvocationList())
        {
            // A listener whose object was destroyed without removing itself is skipped.
            var target = handler.Target as UnityEngine.Object;
            if (handler.Target is UnityEngine.Object && !target)
                continue;
            handler();
        }
    }
}
