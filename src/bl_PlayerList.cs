/*
 * Fills one player-list row with name, optional clan tag, kills, deaths, ping and avatar sprite,
 * then handles the row's clicks: copying the name for admins or moderators, and opening an options
 * popup through the game controller.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Set Player info in Player Panel List
/// </summary>
public class bl_PlayerList : MonoBehaviour {

    public Image ProfileImage;
    public Texture2D DefaultAvatar;
    public string playerName;

    public Text PlayerName;
    public Text Kills;
    public Text Deaths;
    public Text Ping;

    string Avatar;
    PhotonPlayer cachePlayer;

    public void GetInfo(string clan,string PName,string kills,string deaths,string ping, string avatar, PhotonPlayer player)
    {
        if(!string.IsNullOrEmpty(clan))
        {
            // The clan tag goes first in translucent white, and the name is appended after it.
            PlayerName.text = "<color=#FFFFFFB4>" + clan + "</color> ";
        }
        PlayerName.text += PName;
        playerName = PName;
        Kills.text = kills;
        Deaths.text = deaths;
        Ping.text = ping;
        Avatar = avatar;

        if(!string.IsNullOrEmpty(avatar))
        {
            // The avatar string only gates this lookup; the sprite comes from a child named after
            // the player under the object tagged Avatars.
            if (GameObject.FindWithTag("Avatars").transform.FindChild(PName) != null)
            {
                ProfileImage.sprite = GameObject.FindWithTag("Avatars").transform.FindChild(PName).GetComponent<Image>().sprite;
            }
        }

        cachePlayer = player;
    }

    public void CopyToClipboard()
    {
        if(ObscuredPrefs.GetString("user_role")=="Admin" || ObscuredPrefs.GetString("user_role") == "Moderator")
        {
            // Asks the hosting web page's DoCopy JavaScript function to copy the displayed text,
            // clan markup included.
            Application.ExternalCall("DoCopy", PlayerName.text);
        }
        
    }

    public void ShowOptions()
    {
        // Hides any open option panel before showing one for this row at its position.
        GameObject.FindWithTag("GameController").GetComponent<UserOptionsManagerInGame>().HideOption();
        GameObject.FindWithTag("GameController").GetComponent<UserOptionsManagerInGame>().ShowOption(playerName,Avatar, gameObject.transform.position,gameObject.transform.rotation);
    }

}
