using UnityEngine;

/// <summary>
/// One line for the kill feed.
/// </summary>
public class bl_LogInfo
{
    public string m_Message;
    public Color m_Color;
    public bool m_IsEvent;

    public bl_LogInfo(string message, Color color, bool isEvent)
    {
        m_Message = message;
        m_Color = color;
        m_IsEvent = isEvent;
    }
}
