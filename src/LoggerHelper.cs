/*
 * Writes messages to Unity's console log, each prefixed with its level in brackets.
 */
using UnityEngine;

public static class LoggerHelper
{
    public static void Debug(string msg)
    {
        UnityEngine.Debug.Log("[Debug] " + msg);
    }

    public static void Info(string msg)
    {
        UnityEngine.Debug.Log("[Info] " + msg);
    }
}
