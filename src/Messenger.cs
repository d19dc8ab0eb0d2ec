/*
 * Argument-less event bus keyed by event name; DownloadManager publishes download_process_end here
 * and subscribes its package loop to donwload_package_start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger {
    private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Callback handler) {
        lock (Messenger.eventTable) {
            if (eventTable.ContainsKey(eventType) == false) {
                eventTable.Add(eventType, null);
            }
            // Handlers combine in the order they are added and run in that order on Invoke.
            eventTable[eventType] = (Callback)eventTable[eventType] + handler;
        }
    }

    public static void RemoveListener(string eventType, Callback handler) {
        lock (Messenger.eventTable) {
            if (eventTable.ContainsKey(eventType) == true) {

                eventTable[eventType] = (Callback)eventTable[eventType] - handler;

                if (eventTable[eventType] == null) {
                    eventTable.Remove(eventType);
                }
            }
        }
    }

    public static void Invoke(string eventType) {

        Delegate d;
        // The combined delegate runs its handlers in sequence, so an exception in one stops the
        // ones after it.
        if (eventTable.TryGetValue(eventType, out d)) {
            Callback callback = d as Callback;

            if (callback != null) {
                callback();
            }
        }
    }

    /// <summary>
    /// Replaces the table, so every listener is dropped, including each DownloadManager's.
    /// </summary>
    public static void ResetListeners() {
        Messenger.eventTable = new Dictionary<string, Delegate>();
    }

}
