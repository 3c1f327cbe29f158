using UnityEngine;

public class bl_Login : MonoBehaviour
{
    /// <summary>
    /// Set when the game runs on the Poki web portal.
    /// </summary>
    public static bool _poki = false;
}
