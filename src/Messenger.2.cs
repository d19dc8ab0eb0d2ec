/*
 * Event bus for one-argument callbacks: each event name maps to a multicast Callback<T>. Each
 * closed type T has its own static table, so Messenger<int> and Messenger<string> do not share
 * listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger<T> {
    private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Callback<T> handler) {
        lock (Messenger<T>.eventTable) {
            if (eventTable.ContainsKey(eventType) == false) {
                eventTable.Add(eventType, null);
            }
            // Adding to a null entry yields just the handler; adding the same handler twice makes
            // it run twice.
            eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
        }
    }

    public static void RemoveListener(string eventType, Callback<T> handler) {
        lock (Messenger<T>.eventTable) {
          
            if (eventTable.ContainsKey(eventType) == true) {

                eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;

                // Removing the last handler leaves null, and the key is then dropped, so Invoke
                // finds nothing.
                if (eventTable[eventType] == null) {
                    eventTable.Remove(eventType);
                }
            }
        }
    }

    public static void Invoke(string eventType, T arg1) {

        Delegate d;
        // Reads without taking the lock; an event with no entry is ignored.
        if (eventTable.TryGetValue(eventType, out d)) {
            Callback<T> callback = d as Callback<T>;
          

            if (callback != null) {
                callback(arg1);
            }
        }
    }
  

    public static void ResetListeners() {
        Messenger<T>.eventTable = new Dictionary<string, Delegate>();

    }
}
