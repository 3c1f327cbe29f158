/*
 * Places the options panel at the given position and rotation, shows the chosen player's name on
 * it and records that player's name and avatar string in selectedPlayer and selectedAvatar;
 * HideOption only deactivates the panel, so both values stay set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserOptionsManagerInGame : MonoBehaviour
{
    public GameObject OptionsPanel;
    public Text PlayerNameText;
    [HideInInspector]
    public string selectedPlayer;
    [HideInInspector]
    public string selectedAvatar;

    public void ShowOption(string playerName, string avatar, Vector3 position, Quaternion rotation)
    {
        selectedPlayer = playerName;
        selectedAvatar = avatar;
        PlayerNameText.text = playerName;
        OptionsPanel.transform.position = position;
        OptionsPanel.transform.rotation = rotation;
        OptionsPanel.SetActive(true);
    }

    public void HideOption()
    {
        OptionsPanel.SetActive(false);
    }
}
