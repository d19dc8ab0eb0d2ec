/*
 * Two-argument form of the event bus: event names map to combined Callback<T, U> delegates, with a
 * separate table for each pair of type arguments.
 */
using System;
using System.Collections.Generic;

public static class Messenger<T, U> {
    private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();


    public static void AddListener(string eventType, Callback<T, U> handler) {
        lock (Messenger<T, U>.eventTable) {
            if (eventTable.ContainsKey(eventType) == false) {
                eventTable.Add(eventType, null);
            }
            // Combining starts from null for a new key, and a handler added twice is called twice
            // per Invoke.
            eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
        }
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler) {
        lock (Messenger<T, U>.eventTable) {
            if (eventTable.ContainsKey(eventType) == true) {
                eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;

                // A key whose last handler is removed is deleted rather than kept with null.
                if (eventTable[eventType] == null) {
                    eventTable.Remove(eventType);
                }
            }
        }
    }

    public static void Invoke(string eventType, T arg1, U arg2) {
        Delegate d;
        // Unregistered events do nothing; the table is read without the lock that add and remove
        // take.
        if (eventTable.TryGetValue(eventType, out d)) {
            Callback<T, U> callback = d as Callback<T, U>;

            if (callback != null) {
                callback(arg1, arg2);
            }
        }
    }

    public static void ResetListeners() {
        // Replaces the table instead of clearing it, dropping every listener for this type pair.
        Messenger<T, U>.eventTable = new Dictionary<string, Delegate>();
    }
}
