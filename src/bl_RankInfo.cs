/*
 * Fills one leaderboard row from caller-supplied strings and starts a coroutine that downloads the
 * player's avatar. Only a successful download sets imageCanBePopup, so ShowAvatarPopup and
 * HideAvatarPopup do nothing while the image is loading or after it fails. The button sound and
 * the avatar popup are handled by components on the object tagged GameController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class bl_RankInfo : MonoBehaviour
{

    public Image ProfileImage;
    public Text RankNumber;
    public Text Clan;
    public Text PlayerName;
    public Text Score;
    public GameObject Profile;
    /// <summary>
    /// Nothing sets this back to false, so a row that is filled again keeps an earlier successful
    /// result.
    /// </summary>
    bool imageCanBePopup = false;

    [DllImport("__Internal")]
    static extern void openWindow(string url);

    public void SetInfo(string rankNumber,string avatar,string isAdmin,string clan,string playerName,string score )
    {
        StartCoroutine(GetProfileImage(avatar));

        // Only these two exact, case-sensitive strings tint the name gold; any other value keeps
        // the name's existing color.
        if (isAdmin == "Admin" || isAdmin == "Moderator")
        {
            PlayerName.color = new Color32(255, 216, 0, 180);
        }

        RankNumber.text = rankNumber;
        Clan.text = clan;
        PlayerName.text = playerName;
        Score.text = score;

        if(bl_Login._poki)
        {
            Profile.SetActive(false);
        }
    }

    public void OpenWindow(string url)
    {
        if(GameObject.FindWithTag("GameController") != null)
        {
            GameObject.FindWithTag("GameController").GetComponent<bl_LobbyUI>().PlayButtonSound();
        }
        // The row's displayed player name is appended directly to the given URL.
        Application.OpenURL(url + PlayerName.text);
    }

    public void ShowAvatarPopup()
    {
        if (imageCanBePopup)
        {
            GameObject.FindWithTag("GameController").GetComponent<UserOptionsManager>().HideAvatar();
            GameObject.FindWithTag("GameController").GetComponent<UserOptionsManager>().ShowAvatar(ProfileImage, this.gameObject.transform.position, this.gameObject.transform.rotation);
        }
    }

    public void HideAvatarPopup()
    {
        if (imageCanBePopup)
        {
            GameObject.FindWithTag("GameController").GetComponent<UserOptionsManager>().HideAvatar();
        }
    }

    IEnumerator GetProfileImage(string avatar)
    {
        WWW www = new WWW("https://avatars.example/forum/download/file.php?avatar=" + avatar);
        yield return www;
        if (www.error != null)
        {
            // A failed download keeps the current sprite and shows it at half opacity.
            ProfileImage.color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            imageCanBePopup = true;
            ProfileImage.color = new Color(1, 1, 1, 1);
            Texture2D texture = www.texture;
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            ProfileImage.sprite = sp;
            
        }       
        www.Dispose();
        yield return new WaitForSeconds(0.2f);
    }
}
