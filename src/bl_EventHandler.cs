using UnityEngine;

public static class bl_EventHandler
{
    public delegate void LogMsnEvent(bl_LogInfo info);
    /// <summary>
    /// Listeners of the kill feed.
    /// </summary>
    public static event LogMsnEvent OnLogMsn;

    public static void OnLogMsnEvent(bl_LogInfo info)
    {
        if (OnLogMsn != null)
        {
            OnLogMsn(info);
        }
    }
}
