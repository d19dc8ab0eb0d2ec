/*
 * Static in-memory log: AddLog appends strings to one shared list, which LogList exposes and can
 * replace wholesale.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Debugger {
    private static List<string> logList = new List<string>();

    #region "get - set"

    public static List<string> LogList {
        get {
            return Debugger.logList;
        }
        set {
            Debugger.logList = value;
        }
    }

    #endregion

    public static void AddLog(string log) {
        Debugger.logList.Add(log);
    }
}
