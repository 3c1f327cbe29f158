using UnityEngine;

/// <summary>
/// Draws the player's name over the character while enabled.
/// </summary>
public class DrawPlayerName : MonoBehaviour
{
    public GUIStyle hpStyle;
}
