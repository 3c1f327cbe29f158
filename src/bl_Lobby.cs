/*
 * Runs the lobby menu through the bl_LobbyUI on the same object: Start names the local player and
 * connects to the region saved under OnServer, which ChangeServer rewrites before reconnecting.
 * CreateRoom builds a room from the selected indices into the option arrays and sceneManager, and
 * EnterPassword joins a listed room whose password matches. OnJoinedRoom then pauses network
 * messages and loads the matching map scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;

public class bl_Lobby : bl_PhotonHelper
{
    [Separator("Room Options")]
    public int[] RoomTime; //In seconds
    /// <summary>
    /// r_Time, m_MaxPlayer and r_GameMode index RoomTime, MaxPlayers and GameModes in CreateRoom;
    /// each must lie inside its array or the call throws.
    /// </summary>
    public int r_Time;
    public int[] MaxPlayers;
    public int m_MaxPlayer;
    public string[] GameModes;
    public int r_GameMode;
    public List<AllScenes> sceneManager = new List<AllScenes>();
    public int CurrentScene;
    [Separator("Updates")]
    public bool ImportantUpdate;
    public GameObject BlockUpdate;
    public InputField PasswordInput; //Password typed in the EnterPassword window
    [HideInInspector]
    public bool DisconnectedFromPhoton;
    [HideInInspector]
    public CloudRegionCode ServerHost = CloudRegionCode.us;

    private bl_LobbyUI UI;

    void Start()
    {
        UI = GetComponent<bl_LobbyUI>();
        PhotonNetwork.playerName = UI.PlayerNameImput.text;
        ServerHost = ServerRegion(ObscuredPrefs.GetString("OnServer"));
        PhotonNetwork.ConnectToRegion(ServerHost, "1.0");
    }

    /// <summary>
    /// Region of a saved OnServer key; none or an unknown one is North America.
    /// </summary>
    public static CloudRegionCode ServerRegion(string server)
    {
        // Matching is exact and case-sensitive, so "cr_europe" or any other key also falls through
        // to us.
        if (server == "CR_Europe") { return CloudRegionCode.eu; }
        if (server == "CR_SouthAmerica") { return CloudRegionCode.sa; }
        if (server == "CR_Asia") { return CloudRegionCode.asia; }
        return CloudRegionCode.us;
    }

    /// <summary>
    /// Called from the Servers window with a key such as "CR_Europe".
    /// </summary>
    public void ChangeServer(string server)
    {
        UI.PlayButtonSound();
        ObscuredPrefs.SetString("OnServer", server);
        ServerHost = ServerRegion(server);
        PhotonNetwork.ConnectToRegion(ServerHost, "1.0");
        UI.Reload();
    }

    public void GetMapList()
    {
        UI.MapNameText.text = sceneManager[CurrentScene].m_name;
        UI.MapPreviewImage.sprite = sceneManager[CurrentScene].PreviewImage;
    }

    public void CreateRoom()
    {
        UI.PlayButtonSound();
        Hashtable properties = new Hashtable();
        properties.Add("RoomPass", UI.RoomPasswordInput.text);
        properties.Add("MapName", sceneManager[CurrentScene].m_name);
        properties.Add("GameMode", GameModes[r_GameMode]);
        // Stores seconds from RoomTime at r_Time, e.g. r_Time 1 with RoomTime {300, 600} stores
        // 600.
        properties.Add("RoomTime", RoomTime[r_Time]);
        properties.Add("Team1Score", 0);
        properties.Add("Team2Score", 0);

        RoomOptions options = new RoomOptions();
        // The cast to byte wraps counts above 255, e.g. 300 becomes 44.
        options.MaxPlayers = (byte)MaxPlayers[m_MaxPlayer];
        options.IsOpen = true;
        options.IsVisible = true;
        options.CustomRoomProperties = properties;
        // Only these keys show in the lobby's room list; EnterPassword reads RoomPass from that
        // list, so it must stay here, while RoomTime and the scores are seen only inside the room.
        options.CustomRoomPropertiesForLobby = new string[] { "RoomPass", "MapName", "GameMode" };

        UI.Loading.SetActive(true);
        PhotonNetwork.CreateRoom(UI.RoomNameInput.text, options, null);
    }

    /// <summary>
    /// Joins the room saved under RoomName when the typed password is that room's.
    /// </summary>
    public void EnterPassword()
    {
        UI.PlayButtonSound();
        // The target room is not passed in but read from the RoomName key in PlayerPrefs.
        string roomName = PlayerPrefs.GetString("RoomName");
        foreach (RoomInfo room in PhotonNetwork.GetRoomList())
        {
            if (room.name == roomName)
            {
                if ((string)room.customProperties["RoomPass"] == PasswordInput.text)
                {
                    UI.Loading.SetActive(true);
                    PhotonNetwork.JoinRoom(roomName);
                }
                else
                {
                    Debug.Log("Wrong password for room " + roomName);
                }
                return;
            }
        }
    }

    public override void OnJoinedRoom()
    {
        PlayerPrefs.SetString("gameMode", (string)PhotonNetwork.room.customProperties["GameMode"]);
        string mapName = (string)PhotonNetwork.room.customProperties["MapName"];
        // When no entry's m_name equals MapName, no scene loads and the client stays in the room
        // on this scene.
        foreach (AllScenes scene in sceneManager)
        {
            if (scene.m_name == mapName)
            {
                // Incoming messages are held from here until bl_GameController.Start turns the
                // queue back on in the loaded map.
                PhotonNetwork.isMessageQueueRunning = false;
                SceneManager.LoadScene(scene.m_SceneName);
            }
        }
    }

    public override void OnDisconnectedFromPhoton()
    {
        DisconnectedFromPhoton = true;
    }

    /// <summary>
    /// One selectable map: m_name is the display name compared with the room's MapName, m_SceneName
    /// the scene handed to SceneManager.LoadScene.
    /// </summary>
    [System.Serializable]
    public class AllScenes
    {
        public string m_name;
        public string m_SceneName;
        public Sprite PreviewImage;
        public int DefaultPlayers;
        public int MaxPlayers;
        public bool TDM;
        public bool DM;
        public bool SNIPER;
        public bool GUNGAME;
        public bool BERSERKER;
        public bool ZOMBIE;
    }
}
