/*
 * Shows one entry from Photon's room list and handles the click that joins it. GetInfo caches the
 * RoomInfo and reads the RoomPass, MapName and GameMode custom properties as strings. EnterRoom
 * reuses that cache, so GetInfo must run first. The enabled state of the lock icon also serves as
 * the password flag that EnterRoom checks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class bl_RoomInfo : MonoBehaviour
{
    public Image LockIcon;
    public Text RoomNameUI;
    public Text MapNameUI;
    public Text MaxPlayerUI;
    public Text TypeUI;
    public Image JoinButton;
    public Text ButtonText;

    [HideInInspector]
    public RoomInfo m_Room;

    public void GetInfo(RoomInfo r)
    {
        m_Room = r;

        // An empty string means no password. A missing key casts to null, which is not equal to
        // string.Empty, so the lock shows.
        if ((string)r.customProperties["RoomPass"] == string.Empty)
        {
            LockIcon.enabled = false;
        }
        else
        {
            LockIcon.enabled = true;
        }

        RoomNameUI.text = r.name;
        MapNameUI.text = (string)r.customProperties["MapName"];

        MaxPlayerUI.text = r.playerCount + " / " + r.maxPlayers;

        TypeUI.text = (string)r.customProperties["GameMode"];

        // Full rooms fade every element to alpha 90 of 255, and open rooms use 180. For example, 8
        // / 8 counts as full and shows "Full".
        if (r.playerCount >= r.maxPlayers)
        {
            LockIcon.color = new Color32(255, 255, 255, 90);
            GetComponent<Image>().color = new Color32(255, 255, 255, 90);
            RoomNameUI.color = new Color32(255, 255, 255, 90);
            MapNameUI.color = new Color32(255, 255, 255, 90);
            MaxPlayerUI.color = new Color32(255, 255, 255, 90);
            TypeUI.color = new Color32(255, 255, 255, 90);
            JoinButton.color = new Color32(255, 255, 255, 90);
            ButtonText.color = new Color32(255, 255, 255, 90);
            ButtonText.text = "Full";

        }
        else
        {
            LockIcon.color = new Color32(255, 255, 255, 180);
            GetComponent<Image>().color = new Color32(255, 255, 255, 180);
            RoomNameUI.color = new Color32(255, 255, 255, 180);
            MapNameUI.color = new Color32(255, 255, 255, 180);
            MaxPlayerUI.color = new Color32(255, 255, 255, 180);
            TypeUI.color = new Color32(255, 255, 255, 180);
            JoinButton.color = new Color32(255, 255, 255, 180);
            ButtonText.color = new Color32(255, 255, 255, 180);
            ButtonText.text = "Join";
        }


    }

    public void EnterRoom()
    {
        if (GameObject.FindWithTag("GameController") != null)
        {
            GameObject.FindWithTag("GameController").GetComponent<bl_LobbyUI>().PlayButtonSound();
        }

        // After a lost connection, the Lobby scene is reloaded instead of trying to join.
        if (GameObject.FindWithTag("GameController") != null && GameObject.FindWithTag("GameController").GetComponent<bl_Lobby>().DisconnectedFromPhoton)
        {
            //Go to Lobby
            SceneManager.LoadScene("Lobby");
            return;
        }

        // These counts come from the GetInfo call, so a room that has filled since then is still
        // tried.
        if (m_Room.playerCount < m_Room.maxPlayers)
        {
            if (LockIcon.enabled)
            {
                bl_CoopUtils.GetLobbyUI.ChangeWindow("EnterPassword");
                // Stores the room name under RoomName so it is still available after the window
                // changes.
                PlayerPrefs.SetString("RoomName", m_Room.name);
            }
            else
            {
                PhotonNetwork.JoinRoom(m_Room.name);
            }
        }
        else
        {
            Debug.Log("This Room is Full");
        }

    }


}
