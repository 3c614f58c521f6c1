/*
 * Keeps named events in three separate static registries, one per signature: no argument, one
 * argument and three arguments. Each maps a name to one combined delegate; AddListener appends a
 * handler, RemoveListener takes its last occurrence out, and Broadcast runs the chain at once, in
 * the order handlers were added. Each closed generic type has its own dictionary, so a name
 * broadcast through Messenger<Transform> reaches only Messenger<Transform> listeners of that name.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named events. A broadcast calls the listeners present when it starts, so a listener added or
/// removed by one of them takes effect from the next broadcast.
/// </summary>
public static class Messenger
{
    static Dictionary<string, Action> m_events = new Dictionary<string, Action>();

    public static void AddListener(string name, Action handler)
    {
        Action current;
        // TryGetValue leaves current null for a new name, and null + handler is just handler, so
        // the first add needs no special case; adding the same handler twice makes it run twice.
        m_events.TryGetValue(name, out current);
        m_events[name] = current + handler;
    }

    public static void RemoveListener(string name, Action handler)
    {
        Action current;
        if (m_events.TryGetValue(name, out current))
        {
            // Removing the only handler stores null, which Broadcast checks for; removing a
            // handler that was never added leaves the chain as it was.
            m_events[name] = current - handler;
        }
    }

    public static void Broadcast(string name)
    {
        Action current;
        if (m_events.TryGetValue(name, out current) && current != null)
        {
            // A handler that throws stops the rest of the chain, and the exception reaches the
            // caller of Broadcast.
            current();
        }
    }
}

public static class Messenger<T>
{
    static Dictionary<string, Action<T>> m_events = new Dictionary<string, Action<T>>();

    public static void AddListener(string name, Action<T> handler)
    {
        Action<T> current;
        m_events.TryGetValue(name, out current);
        m_events[name] = current + handler;
    }

    public static void RemoveListener(string name, Action<T> handler)
    {
        Action<T> current;
        if (m_events.TryGetValue(name, out current))
        {
            m_events[name] = current - handler;
        }
    }

    public static void Broadcast(string name, T arg)
    {
        Action<T> current;
        if (m_events.TryGetValue(name, out current) && current != null)
        {
            current(arg);
        }
    }
}

public static class Messenger<T, U, V>
{
    static Dictionary<string, Action<T, U, V>> m_events = new Dictionary<string, Action<T, U, V>>();

    public static void AddListener(string name, Action<T, U, V> handler)
    {
        Action<T, U, V> current;
        m_events.TryGetValue(name, out current);
        m_events[name] = current + handler;
    }

    public static void RemoveListener(string name, Action<T, U, V> handler)
    {
        Action<T, U, V> current;
        if (m_events.TryGetValue(name, out current))
        {
            m_events[name] = current - handler;
        }
    }

    public static void Broadcast(string name, T arg1, U arg2, V arg3)
    {
        Action<T, U, V> current;
        if (m_events.TryGetValue(name, out current) && current != null)
        {
            current(arg1, arg2, arg3);
        }
    }
}
