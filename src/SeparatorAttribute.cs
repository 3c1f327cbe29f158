using UnityEngine;

/// <summary>
/// Inspector heading drawn above a group of fields.
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;

    public SeparatorAttribute(string title)
    {
        this.title = title;
    }
}
