/*
 * Static helpers: finding the scene's bl_LobbyUI, wrapping text in a rich-text colour tag, and
 * turning cloud region codes into display names.
 */
using UnityEngine;

public static class bl_CoopUtils
{
    /// <summary>
    /// The lobby UI of the current scene.
    /// </summary>
    public static bl_LobbyUI GetLobbyUI
    {
        get
        {
            // Searches the loaded scene on every read and gives null when no active bl_LobbyUI
            // exists.
            return Object.FindObjectOfType<bl_LobbyUI>();
        }
    }

    public static string CoopColorStr(string text)
    {
        return "<color=#00A2FF>" + text + "</color>";
    }

    public static string RegionToString(CloudRegionCode region)
    {
        switch (region)
        {
            case CloudRegionCode.us:
                return "North America";
            case CloudRegionCode.eu:
                return "Europe";
            case CloudRegionCode.sa:
                return "South America";
            case CloudRegionCode.asia:
                return "Asia";
            case CloudRegionCode.cae:
                return "Canada East";
            // Codes without a case, such as jp or kr, fall back to the enum name itself.
            default:
                return region.ToString();
        }
    }
}
