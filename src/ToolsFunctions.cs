/*
 * Passes messages to Unity's console as plain logs or as errors.
 */
using UnityEngine;

public static class ToolsFunctions
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }
}
