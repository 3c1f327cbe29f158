/*
 * Drives a multiplayer lobby screen: it switches panels, lists Photon rooms on a timer, loads a
 * paged ranking from a web form, and lets the player browse weapons by category and equip them.
 * Room settings such as time, player cap, game mode and map are held as indices on the sibling
 * bl_Lobby component, reached through the Lobby property. This class only steps those indices and
 * copies their values into labels. Update runs every frame to keep mode, map and player count
 * consistent and to refresh the weapon stat panel. Weapon choices are saved in ObscuredPrefs under
 * slot keys. UpdateSlots reads them back to show the matching model, so Start must build the
 * per-category name strings before it calls UpdateSlots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;

/// <summary>
/// Expects a bl_Lobby on the same GameObject. isConnected and the OnJoinedLobby and OnJoinedRoom
/// overrides come from bl_PhotonHelper.
/// </summary>
public class bl_LobbyUI : bl_PhotonHelper
{
    [Separator("Lobby Windows")]
    public Text ServerTitle;
    /// <summary>
    /// Menu and Contest are swapped only by ChangeWindow("Menu") and ChangeWindow("Contest").
    /// DisableMenus never touches either of them.
    /// </summary>
    public GameObject Menu;
    public GameObject Contest;
    public GameObject Rooms;
    public GameObject CreateRoom;
    public GameObject Weapons;
    public GameObject Ranking;
    public GameObject Options;
    public GameObject Servers;
    public GameObject Loading;
    public Text Contest_button;
    public GameObject EnterPassword;
    public GameObject StandalonePopupUpdate;
    public GameObject StandalonePopupDownload;
    public GameObject ConfirmRedirect;
    public Text CustomLink;
    public Button ConfirmRedirectButton;
    public Text LoadingText;
    /// <summary>
    /// Parent for the room entries that UpdateRoomList creates. They are attached with
    /// worldPositionStays false, so they keep their local layout.
    /// </summary>
    public Transform RoomPanel;
    public GameObject RoomInfoPrefab;
    public Text MapListTitleText;
    public Text RankText;
    /// <summary>
    /// Parent for the ranking rows that UpdateRankList instantiates.
    /// </summary>
    public Transform MapPanel;
    /// <summary>
    /// Prefab for one ranking row. It must carry a bl_RankInfo, because UpdateRankList fills it
    /// through SetInfo.
    /// </summary>
    public GameObject RankInfoPrefab;
    [Separator("UI Reference")]
    [Space(5)]
    public Text PhotonStatusText; //Current status of Photon Connectivity
    public Text PhotonRegionText; //Server where the game is connected
    public Image FadeImage; //For fade when the scene start
    public InputField RoomNameInput; //Name of the room where player want to create
    public InputField PlayerNameImput;
    [Space(5)]
    public Text TimeText; //To show current set time
    public Text MaxPlayersText; //To show current maximum of player
    public Text GameModeText; //To show current game mode
    public Text RoomListText; //To show if there are no rooms in the list
    public Text MapNameText; //the name of the map that will show in in list..
    public Image MapPreviewImage; //Image preview of the map
    public InputField RoomPasswordInput; //Password for the game

    public AudioClip Button;
    public AudioSource Audio;
    /// <summary>
    /// Row offset sent with each ranking request. Pagination moves it in steps of 8 and clamps it
    /// at 0. Opening the Ranking window or running a search resets it to 0.
    /// </summary>
    public int offset;
    public Dropdown search_mode;
    public InputField search_text;
    /// <summary>
    /// Direction passed to ChangeMaxPlayer when Update finds the player cap above the map's
    /// maximum. This class only reads it, so it keeps whatever value it was given elsewhere.
    /// </summary>
    public bool Last2;
    /// <summary>
    /// Direction of the last ChangeMap step. Update reuses it when it skips maps that lack the
    /// current game mode, so skipping carries on the way the player was browsing.
    /// </summary>
    public bool Last;
    /// <summary>
    /// Guard shared by FadeIn and FadeOut. While it is set, a new fade of either kind returns at
    /// once instead of fighting over FadeImage's alpha.
    /// </summary>
    private bool isFadeEvent=false;
    /// <summary>
    /// When true, Update stops pulling the player cap back to the map's DefaultPlayers.
    /// ChangingPlayer sets it and ChangeMap clears it, so a map change restores the automatic cap.
    /// </summary>
    public bool ChangingPlayers;

    /// <summary>
    /// Each of these strings holds the weapon names of one category, built once in Start.
    /// UpdateSlots uses them with Contains to decide which category a saved slot name belongs to.
    /// Matching is by substring.
    /// </summary>
    string assaultRiflesWeapons_List;
    string grenadesWeapons_List;
    string lmgsWeapons_List;
    string pistolsWeapons_List;
    string shotgunsWeapons_List;
    string smgsWeapons_List;
    string snipersWeapons_List;

    private bl_Lobby m_Lobby;
    /// <summary>
    /// Owned by UpdateRoomList, which destroys every entry and clears the list before each rebuild.
    /// </summary>
    List<GameObject> CacheRoomList = new List<GameObject>(); //store all the room in the current list. to clear the it in update.
    /// <summary>
    /// Holds the ranking rows that UpdateRankList creates. The next UpdateRankList call destroys
    /// every entry before it requests a new page.
    /// </summary>
    public List<GameObject> MapsGameObjects = new List<GameObject>();
    [Space(7)]
    public float UpdateListEach = 5.0f;

    /// <summary>
    /// Update makes this button interactable only when pwScore is above the selected weapon's
    /// weaponValue. That is the same test EquipWeapon applies.
    /// </summary>
    public Button Equip;
    public Text EquipText;

    /// <summary>
    /// Slot parents whose direct children are named after weapons. EquipWeapon writes pistols to
    /// Slot2; assault rifles, LMGS, shotguns, SMGS and snipers to Slot3; grenades to Slot4.
    /// </summary>
    public GameObject Slot2;
    public GameObject Slot3;
    public GameObject Slot4;

    public Text WeaponName;
    public Text WeaponAmmo;
    public Text WeaponFireRate;
    public Text WeaponDamage;
    public Text WeaponValue;
    public Text WeaponCategory;

    /// <summary>
    /// Category names indexed by selectedWeaponType. Every branch below compares them to exact
    /// strings: "Assault Rifles", "Grenades", "LMGS", "Pistols", "Shotguns", "SMGS" and "Snipers".
    /// An entry with any other spelling matches no branch.
    /// </summary>
    public List<WeaponTypes> weaponTypes;

    //Current Selected Weapon Type
    public int selectedWeaponType;

    //Assault Rifles
    public List<AssaultRiflesWeapons> assaultRiflesWeapons;

    //Select Weapon
    public int selectedAssaultRiflesWeapon;

    //Grenades
    public List<GrenadesWeapons> grenadesWeapons;

    //Select Weapon
    public int selectedGrenadesWeapon;

    //LMGS
    public List<LMGSWeapons> lmgsWeapons;

    //Select Weapon
    public int selectedLMGSWeapon;

    //Pistols
    public List<PistolsWeapons> pistolsWeapons;

    //Select Weapon
    public int selectedPistolsWeapon;

    //Shotguns
    public List<ShotgunsWeapons> shotgunsWeapons;

    //Select Weapon
    public int selectedShotgunsWeapon;

    //SMGS
    public List<SMGSWeapons> smgsWeapons;

    //Select Weapon
    public int selectedSMGSWeapon;

    //Snipers
    public List<SnipersWeapons> snipersWeapons;

    //Select Weapon
    public int selectedSnipersWeapon;

    /// <summary>
    /// Order matters here. The Slot2 default and the name strings must exist before UpdateSlots
    /// reads them. The rest sets the server title, starts room polling and fills the create-room
    /// labels from bl_Lobby's current indices.
    /// </summary>
    private void Start()
    {
        // Gives the pistol slot a value on first launch, so UpdateSlots always has a Slot2 name to
        // show.
        if (string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot2")))
        {
            ObscuredPrefs.SetString("Slot2", "Colt-SSP");
        }

          // Each category list needs at least one entry. With an empty list its string stays null,
          // and the Contains call in UpdateSlots then throws once a matching slot key holds a
          // value.
          for (int i = 0; i < assaultRiflesWeapons.Count;  i++)
        {
            // Assault rifle names are joined with no separator. For example, "A" and "B" give
            // "AB". The other categories end each name with "|", giving "A|B|".
            assaultRiflesWeapons_List += assaultRiflesWeapons[i].weaponName;
        }

        for (int i = 0; i < grenadesWeapons.Count; i++)
        {
            grenadesWeapons_List += grenadesWeapons[i].weaponName + "|";
        }

        for (int i = 0; i < lmgsWeapons.Count; i++)
        {
            lmgsWeapons_List += lmgsWeapons[i].weaponName + "|";
        }

        for (int i = 0; i < pistolsWeapons.Count; i++)
        {
            pistolsWeapons_List += pistolsWeapons[i].weaponName + "|";
        }

        for (int i = 0; i < shotgunsWeapons.Count; i++)
        {
            shotgunsWeapons_List += shotgunsWeapons[i].weaponName + "|";
        }

        for (int i = 0; i < smgsWeapons.Count; i++)
        {
            smgsWeapons_List += smgsWeapons[i].weaponName + "|";
        }

        for (int i = 0; i < snipersWeapons.Count; i++)
        {
            snipersWeapons_List += snipersWeapons[i].weaponName + "|";
        }

        // Must run after the loops above, because UpdateSlots matches saved slot names against the
        // strings they build.
        UpdateSlots();

        // Turns the saved server key into a display title. An empty or unrecognised key falls
        // through to "North America". Reload repeats this same mapping.
        if (ObscuredPrefs.GetString("OnServer") == "CR_NorthAmerica")
        {
            ServerTitle.text = "North America";
        }

        else if (ObscuredPrefs.GetString("OnServer") == "CR_Europe")
        {
            ServerTitle.text = "Europe";
        }

        else if (ObscuredPrefs.GetString("OnServer") == "CR_SouthAmerica")
        {
            ServerTitle.text = "South America";
        }

        else if (ObscuredPrefs.GetString("OnServer") == "CR_Asia")
        {
            ServerTitle.text = "Asia";
        }

        else
        {
            ServerTitle.text = "North America";
        }

        // The first refresh comes one second after Start, then one every UpdateListEach seconds.
        // With the default of 5, that is at 1 s, 6 s, 11 s and so on.
        InvokeRepeating("UpdateRoomList", 1.0f, UpdateListEach);

        // RoomTime is divided by 60 for display, so a stored 600 shows as "10 Min". The size tag
        // is rich text for the label.
        TimeText.text = Lobby.RoomTime[Lobby.r_Time] / 60 + " <size=12>Min</size>";
        MaxPlayersText.text = Lobby.MaxPlayers[Lobby.m_MaxPlayer].ToString();
        GameModeText.text = Lobby.GameModes[Lobby.r_GameMode];
        MapPreviewImage.sprite = Lobby.sceneManager[Lobby.CurrentScene].PreviewImage;

        // Unity's integer Random.Range excludes its upper bound, so the suffix ranges from 0 to
        // 9998. Update then strips the parentheses, leaving for example "Room Name 42".
        if (RoomNameInput != null)
            RoomNameInput.text = "Room Name (" + Random.Range(0, 9999) + ")";
    }

    /// <summary>
    /// Refreshes only the server title, using the same key mapping as Start. Call it after the
    /// OnServer pref changes, because nothing else updates ServerTitle.
    /// </summary>
    public void Reload()
    {
        if (ObscuredPrefs.GetString("OnServer") == "CR_NorthAmerica")
        {
            ServerTitle.text = "North America";
        }

        else if (ObscuredPrefs.GetString("OnServer") == "CR_Europe")
        {
            ServerTitle.text = "Europe";
        }

        else if (ObscuredPrefs.GetString("OnServer") == "CR_SouthAmerica")
        {
            ServerTitle.text = "South America";
        }

        else if (ObscuredPrefs.GetString("OnServer") == "CR_Asia")
        {
            ServerTitle.text = "Asia";
        }

        else
        {
            ServerTitle.text = "North America";
        }
    }

    /// <summary>
    /// Stops any ranking download or fade that is still running when the lobby object is disabled.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }

	/// <summary>
	/// Hides every sub-panel except Menu and Contest. Each ChangeWindow branch calls it first, so
	/// at most one sub-panel stays visible.
	/// </summary>
	public void DisableMenus ()
	{
        CreateRoom.SetActive(false);
        Weapons.SetActive(false);
        Rooms.SetActive(false);
        Ranking.SetActive(false);
        Options.SetActive(false);
        Servers.SetActive(false);
        Loading.SetActive(false);
        EnterPassword.SetActive(false);
        StandalonePopupUpdate.SetActive(false);
        StandalonePopupDownload.SetActive(false);
        ConfirmRedirect.SetActive(false);
    }

	/// <summary>
	/// Called by UI buttons with a window name. Each known name hides the other panels and shows
	/// its own. An unknown name only plays the click sound.
	/// </summary>
	public void ChangeWindow(string menu)
	{
        PlayButtonSound();
		if(menu == "CreateRoom")
		{
			DisableMenus ();
            CreateRoom.SetActive(true);
            // Asks the sibling bl_Lobby to rebuild its map list each time the create-room panel
            // opens.
            GetComponent<bl_Lobby>().GetMapList();
		}
        else if (menu == "Weapons")
        {
            DisableMenus();
            Weapons.SetActive(true);
        }
        else if (menu == "Rooms")
		{
			DisableMenus ();
            Rooms.SetActive(true);
		}
        else if (menu == "Ranking")
        {
            DisableMenus();
            Ranking.SetActive(true);
            // Opening the ranking resets paging and the search box. It then requests the first
            // page with empty mode and search values, which is the unfiltered list.
            offset = 0;
            search_text.text = string.Empty;
            

            //default
            StartCoroutine(UpdateRankList(string.Empty, string.Empty));
        }
        else if (menu == "Options")
        {
            DisableMenus();
            Options.SetActive(true);
        }
        else if (menu == "Servers")
        {
            DisableMenus();
            Servers.SetActive(true);
        }

        else if (menu == "Loading")
        {
            DisableMenus();
            Loading.SetActive(true);
        }

        else if (menu == "EnterPassword")
        {
            DisableMenus();
            EnterPassword.SetActive(true);
        }

        else if (menu == "StandalonePopupUpdate")
        {
            DisableMenus();

            // The BlockUpdate object comes from bl_Lobby and is not touched by DisableMenus. Once
            // shown here, it stays visible when the player switches windows.
            if(Lobby.ImportantUpdate)
            {
                Lobby.BlockUpdate.SetActive(true);
            }

            StandalonePopupUpdate.SetActive(true);
        }

        else if (menu == "StandalonePopupDownload")
        {
            DisableMenus();
            StandalonePopupDownload.SetActive(true);
        }

        else if (menu == "ConfirmRedirect")
        {
            DisableMenus();
            ConfirmRedirect.SetActive(true);
        }

        else if(menu == "Menu")
        {
            // Unlike the other branches, this one does not call DisableMenus. Whatever sub-panel
            // was open stays open, and Rooms is shown as well.
            Contest.SetActive(false);
            Menu.SetActive(true);
            Rooms.SetActive(true);
        }

        else if (menu == "Contest")
        {
            // Hides the sub-panels and also Menu, leaving only the Contest view.
            DisableMenus();
            Menu.SetActive(false);
            Contest.SetActive(true);
        }
    }

    /// <summary>
    /// Pages the ranking in steps of 8 rows. From offset 0, "Previous" gives -8, which is clamped
    /// back to 0 and returns without a request. From 8, "Previous" gives 0 and fetches the first
    /// page. Any other mode value refetches the current page.
    /// </summary>
    public void Pagination(string mode)
    {
        PlayButtonSound();

        if (mode == "Next") { offset += 8; }
        else if(mode == "Previous") { offset -= 8; }

        if (offset < 0)
        {
            offset = 0;
            return;
        }

        StartCoroutine(UpdateRankList(search_mode.captionText.text, search_text.text));
    }

    /// <summary>
    /// Starts a new search at the first page. The dropdown's caption text is sent as the search
    /// mode.
    /// </summary>
    public void SearchRank()
    {
        PlayButtonSound();
        offset = 0;
        StartCoroutine(UpdateRankList(search_mode.captionText.text, search_text.text));
    }

    /// <summary>
    /// Posts offset, search and mode as form fields and waits for the reply. The reply is read as
    /// records separated by "/", each with six "|"-separated fields: rank, avatar, admin flag,
    /// clan, name and score. One bl_RankInfo row is built per record.
    /// </summary>
    public IEnumerator UpdateRankList(string mode, string search)
    {
        // The "Loading" message appears only when old rows exist. On the first load, RankText
        // keeps whatever it already showed until the reply arrives.
        if (MapsGameObjects.Count > 0)
        {
            RankText.enabled = true;
            RankText.text = "Loading player list..";

            foreach (GameObject g in MapsGameObjects)
            {
                Destroy(g);
            }
        }

        string s = search;
        string m = mode;

        // An empty search box sends both values empty, so choosing a mode in the dropdown alone
        // does not filter the list. The test reads the input field directly, not the search
        // parameter.
        if(string.IsNullOrEmpty(search_text.text))
        {
            s = string.Empty;
            m = string.Empty;
        }

        WWWForm mForm = new WWWForm();

        mForm.AddField("offset", offset);
        mForm.AddField("search", s);
        mForm.AddField("mode", m);

        WWW www = new WWW("https://games.example/PHP/CombatReloaded/bl_Ranking2.php", mForm);

        // Yielding the WWW object suspends the coroutine until the request finishes or fails.
        yield return www;

        // A null error means the request succeeded. Any failure only sets the message in the else
        // branch, and existing rows are not rebuilt.
        if (www.error == null)
        {
            // This text stays visible only if no row is created. The loop hides it as soon as the
            // first record is added.
            RankText.text = "There is no ranking yet..";
            string temp = www.text;

            if (string.IsNullOrEmpty(temp))
            {
                RankText.text = "Not found..";
                yield break;
            }

            // Drops the last character, which must be the trailing "/". For example,
            // "1|a|0|c|n|50/2|b|0|d|m|40/" becomes two records. A record with fewer than six
            // fields throws IndexOutOfRangeException and ends the coroutine, leaving the rows
            // added so far.
            temp = temp.Remove(temp.Length - 1);

            string[] Items = temp.Split('/');

            foreach (string ItemString in Items)
            {
                string Rank = ItemString.Split('|')[0];
                string Avatar = ItemString.Split('|')[1];
                string IsAdmin = ItemString.Split('|')[2];
                string Clan = ItemString.Split('|')[3];
                string PlayerName = ItemString.Split('|')[4];
                string Score = ItemString.Split('|')[5];

                // Each row is filled before it is parented. SetParent with false keeps the
                // prefab's local layout rather than its world position.
                GameObject r = Instantiate(RankInfoPrefab);
                r.GetComponent<bl_RankInfo>().SetInfo(Rank, Avatar, IsAdmin, Clan, PlayerName, Score);
                r.transform.SetParent(MapPanel, false);

                MapsGameObjects.Add(r);

                RankText.enabled = false;
            }
        }

        else
        {
            RankText.text = "An problem occurred. Please try again later.";
        }
    }

    //Update the Rooms List
    public void UpdateRoomList()
    {
        // Runs from InvokeRepeating. While disconnected it returns early, so entries from the last
        // successful refresh stay on screen.
        if (!isConnected)
            return;

        // Every refresh is a full rebuild: all old entries are destroyed before new ones are
        // created. Entries therefore never accumulate between ticks.
        if (CacheRoomList.Count > 0)
        {
            foreach (GameObject g in CacheRoomList)
            {
                Destroy(g);
            }

            CacheRoomList.Clear();
        }

        RoomInfo[] Rooms = PhotonNetwork.GetRoomList();

        if (Rooms.Length > 0)
        {
            RoomListText.text = string.Empty;

            // One prefab per RoomInfo, in the order Photon returns them. Each entry is registered
            // in CacheRoomList straight away, so the next refresh can remove it.
            for (int i = 0; i < Rooms.Length; i++)
            {
                GameObject g = Instantiate(RoomInfoPrefab);
                CacheRoomList.Add(g);

                g.GetComponent<bl_RoomInfo>().GetInfo(Rooms[i]);
                g.transform.SetParent(RoomPanel, false);
            }
        }
        else RoomListText.text = "There is no room created yet. create your one.";
    }

    /// <summary>
    /// Reassigns the clip on every call. Play restarts the AudioSource, so quick repeated clicks
    /// cut the previous sound short.
    /// </summary>
    public void PlayButtonSound()
    {
        Audio.clip = Button;
        Audio.Play();
    }

    /// <summary>
    /// Steps the player-cap index with wrap-around. With four caps, index 3 moving forward becomes
    /// 4, which exceeds 3 and wraps to 0. Moving back from 0 gives -1, which wraps to 3. The label
    /// is then refreshed from the new index.
    /// </summary>
    public void ChangeMaxPlayer(bool b)
    {
        if (b)
        {
            if (Lobby.m_MaxPlayer < Lobby.MaxPlayers.Length)
            {
                Lobby.m_MaxPlayer++;
                if (Lobby.m_MaxPlayer > Lobby.MaxPlayers.Length - 1)
                { Lobby.m_MaxPlayer = 0; }
            }
        }
        else
        {
            if (Lobby.m_MaxPlayer < Lobby.MaxPlayers.Length)
            {
                Lobby.m_MaxPlayer--;
                if (Lobby.m_MaxPlayer < 0)
                { Lobby.m_MaxPlayer = Lobby.MaxPlayers.Length - 1; }
            }
        }
        MaxPlayersText.text = Lobby.MaxPlayers[Lobby.m_MaxPlayer].ToString();
    }

    /// <summary>
    /// Same wrap-around stepping as ChangeMaxPlayer, applied to the game mode index. With three
    /// modes, moving back from 0 lands on 2.
    /// </summary>
    public void ChangeGameMode(bool b)
    {
        if (b)
        {
            if (Lobby.r_GameMode < Lobby.GameModes.Length)
            {
                Lobby.r_GameMode++;
                if (Lobby.r_GameMode > Lobby.GameModes.Length - 1)
                { Lobby.r_GameMode = 0; }
            }
        }
        else
        {
            if (Lobby.r_GameMode < Lobby.GameModes.Length)
            {
                Lobby.r_GameMode--;

                if (Lobby.r_GameMode < 0)
                { Lobby.r_GameMode = Lobby.GameModes.Length - 1; }
            }
        }
        GameModeText.text = Lobby.GameModes[Lobby.r_GameMode];
    }

    /// <summary>
    /// Called from UI while the player adjusts the player count, so Update does not immediately
    /// snap the cap back to the map default.
    /// </summary>
    public void ChangingPlayer(bool value)
    {
        ChangingPlayers = value;
    }

    /// <summary>
    /// Change Scene for play
    /// </summary>
    public void ChangeMap(bool b)
    {
        // Uses m_Lobby directly, not the Lobby property. It relies on Lobby having been read
        // already, which Start does. Clearing ChangingPlayers lets Update re-sync the player cap
        // to the new map.
        ChangingPlayers = false;
        if(b)
        {
            if (m_Lobby.CurrentScene < m_Lobby.sceneManager.Count)
            {
                // Records the direction so Update keeps moving the same way when it skips maps
                // that lack the current mode.
                Last = true;
                m_Lobby.CurrentScene++;
                if (m_Lobby.CurrentScene > m_Lobby.sceneManager.Count - 1)
                { m_Lobby.CurrentScene = 0; }
            }
        }
        else
        {
            if (m_Lobby.CurrentScene < m_Lobby.sceneManager.Count)
            {
                Last = false;
                m_Lobby.CurrentScene--;
                // Wraps to the last scene. With five scenes, stepping back from 0 gives -1, then
                // 4.
                if (m_Lobby.CurrentScene < 0)
                { m_Lobby.CurrentScene = Lobby.sceneManager.Count - 1; }
            }
        }
        MapPreviewImage.sprite = Lobby.sceneManager[Lobby.CurrentScene].PreviewImage;
    }

    /// <summary>
    /// Runs every frame. It keeps the cursor usable, sanitises the room name, keeps the player cap,
    /// mode and map compatible, refreshes the Photon labels and updates the weapon stat panel.
    /// </summary>
    void Update()
    {
       // Reapplied every frame, so a cursor lock set by other code does not last while the lobby
       // is active.
       Cursor.lockState = CursorLockMode.None;
       Cursor.visible = true;

        // Removes every character except ASCII letters, digits and spaces. For example, "Room #1!"
        // becomes "Room 1". Because it runs each frame, pasted text is cleaned on the next frame.
        RoomNameInput.text = Regex.Replace(RoomNameInput.text, @"[^a-zA-Z0-9 ]", string.Empty);

        //max player
        if (Lobby.sceneManager[Lobby.CurrentScene].DefaultPlayers == Lobby.MaxPlayers[Lobby.m_MaxPlayer]) { }
        else
        {
            // When the cap differs from the map's DefaultPlayers and the player is not adjusting
            // it, the index steps back one place per frame. For example, with caps {2,4,8,16},
            // default 8 and index 0: 0 wraps to 3 (16), then 2 (8) matches and stepping stops.
            if(ChangingPlayers == false)
            ChangeMaxPlayer(false);
        }

        if (Lobby.sceneManager[Lobby.CurrentScene].MaxPlayers < Lobby.MaxPlayers[Lobby.m_MaxPlayer])
        {
           // If the cap is above the map's own maximum, it steps one place per frame in the Last2
           // direction until the cap fits.
           ChangeMaxPlayer(Last2);
        }

        // Each mode has a matching support flag on the scene entry. If the current map lacks the
        // flag, ChangeMap moves one map per frame in the Last direction until a map that supports
        // the mode is reached.
        if(Lobby.GameModes[Lobby.r_GameMode] == "TDM" && Lobby.sceneManager[Lobby.CurrentScene].TDM == false)
        {
            ChangeMap(Last);
        }

        if (Lobby.GameModes[Lobby.r_GameMode] == "DM" && Lobby.sceneManager[Lobby.CurrentScene].DM == false)
        {
            ChangeMap(Last);
        }

        if (Lobby.GameModes[Lobby.r_GameMode] == "SNIPER" && Lobby.sceneManager[Lobby.CurrentScene].SNIPER == false)
        {
            ChangeMap(Last);
        }

        if (Lobby.GameModes[Lobby.r_GameMode] == "GUN GAME" && Lobby.sceneManager[Lobby.CurrentScene].GUNGAME == false)
        {
            ChangeMap(Last);
        }

        if (Lobby.GameModes[Lobby.r_GameMode] == "BERSERKER" && Lobby.sceneManager[Lobby.CurrentScene].BERSERKER == false)
        {
            ChangeMap(Last);
        }

        if (Lobby.GameModes[Lobby.r_GameMode] == "ZOMBIE" && Lobby.sceneManager[Lobby.CurrentScene].ZOMBIE == false)
        {
            ChangeMap(Last);
        }

        // The status labels update only while connected and are optional, because both are
        // null-checked. The region text comes from bl_Lobby's ServerHost.
        if (PhotonNetwork.connected)
        {
            if(PhotonStatusText!= null)
            PhotonStatusText.text = "Connection State:" + bl_CoopUtils.CoopColorStr(PhotonNetwork.connectionStateDetailed.ToString());
            if(PhotonRegionText!= null)
            PhotonRegionText.text = "Connect to: "+bl_CoopUtils.CoopColorStr(bl_CoopUtils.RegionToString(GetComponent<bl_Lobby>().ServerHost));
        }

        // The stat panel is refreshed every frame from the selected category and index, so
        // ChangeCategory and ChangeWeapon only need to move indices and models.
        if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
        {
            WeaponName.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponName;
            WeaponAmmo.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponAmmo;
            WeaponFireRate.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponFireRate;
            WeaponDamage.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponDamage;
            WeaponValue.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponValue.ToString();

            // Equipping needs a score strictly above the weapon's value. A pwScore of 500 against
            // a value of 500 disables the button, while 501 enables it. The label alpha drops from
            // 180 to 100 when disabled.
            if(ObscuredPrefs.GetInt("pwScore") <= assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponValue)
            {
                Equip.interactable = false;
                EquipText.color = new Color32(255, 255, 255, 100);
            }

            else
            {
                Equip.interactable = true;
                EquipText.color = new Color32(255, 255, 255, 180);
            }
        }

        // Same display-and-gate pattern as the assault rifle block, reading the grenade list and
        // its own selected index.
        if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
        {
            WeaponName.text = grenadesWeapons[selectedGrenadesWeapon].weaponName;
            WeaponAmmo.text = grenadesWeapons[selectedGrenadesWeapon].weaponAmmo;
            WeaponFireRate.text = grenadesWeapons[selectedGrenadesWeapon].weaponFireRate;
            WeaponDamage.text = grenadesWeapons[selectedGrenadesWeapon].weaponDamage;
            WeaponValue.text = grenadesWeapons[selectedGrenadesWeapon].weaponValue.ToString();

            if (ObscuredPrefs.GetInt("pwScore") <= grenadesWeapons[selectedGrenadesWeapon].weaponValue)
            {
                Equip.interactable = false;
                EquipText.color = new Color32(255, 255, 255, 100);
            }

            else
            {
                Equip.interactable = true;
                EquipText.color = new Color32(255, 255, 255, 180);
            }
        }

        // The LMGS, pistol, shotgun, SMGS and sniper blocks repeat the pattern. Each reads only
        // its own list, and the category string must match weaponTypes exactly.
        if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
        {
            WeaponName.text = lmgsWeapons[selectedLMGSWeapon].weaponName;
            WeaponAmmo.text = lmgsWeapons[selectedLMGSWeapon].weaponAmmo;
            WeaponFireRate.text = lmgsWeapons[selectedLMGSWeapon].weaponFireRate;
            WeaponDamage.text = lmgsWeapons[selectedLMGSWeapon].weaponDamage;
            WeaponValue.text = lmgsWeapons[selectedLMGSWeapon].weaponValue.ToString();

            if (ObscuredPrefs.GetInt("pwScore") <= lmgsWeapons[selectedLMGSWeapon].weaponValue)
            {
                Equip.interactable = false;
                EquipText.color = new Color32(255, 255, 255, 100);
            }

            else
            {
                Equip.interactable = true;
                EquipText.color = new Color32(255, 255, 255, 180);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
        {
            WeaponName.text = pistolsWeapons[selectedPistolsWeapon].weaponName;
            WeaponAmmo.text = pistolsWeapons[selectedPistolsWeapon].weaponAmmo;
            WeaponFireRate.text = pistolsWeapons[selectedPistolsWeapon].weaponFireRate;
            WeaponDamage.text = pistolsWeapons[selectedPistolsWeapon].weaponDamage;
            WeaponValue.text = pistolsWeapons[selectedPistolsWeapon].weaponValue.ToString();

            if (ObscuredPrefs.GetInt("pwScore") <= pistolsWeapons[selectedPistolsWeapon].weaponValue)
            {
                Equip.interactable = false;
                EquipText.color = new Color32(255, 255, 255, 100);
            }

            else
            {
                Equip.interactable = true;
                EquipText.color = new Color32(255, 255, 255, 180);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
        {
            WeaponName.text = shotgunsWeapons[selectedShotgunsWeapon].weaponName;
            WeaponAmmo.text = shotgunsWeapons[selectedShotgunsWeapon].weaponAmmo;
            WeaponFireRate.text = shotgunsWeapons[selectedShotgunsWeapon].weaponFireRate;
            WeaponDamage.text = shotgunsWeapons[selectedShotgunsWeapon].weaponDamage;
            WeaponValue.text = shotgunsWeapons[selectedShotgunsWeapon].weaponValue.ToString();

            if (ObscuredPrefs.GetInt("pwScore") <= shotgunsWeapons[selectedShotgunsWeapon].weaponValue)
            {
                Equip.interactable = false;
                EquipText.color = new Color32(255, 255, 255, 100);
            }

            else
            {
                Equip.interactable = true;
                EquipText.color = new Color32(255, 255, 255, 180);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
        {
            WeaponName.text = smgsWeapons[selectedSMGSWeapon].weaponName;
            WeaponAmmo.text = smgsWeapons[selectedSMGSWeapon].weaponAmmo;
            WeaponFireRate.text = smgsWeapons[selectedSMGSWeapon].weaponFireRate;
            WeaponDamage.text = smgsWeapons[selectedSMGSWeapon].weaponDamage;
            WeaponValue.text = smgsWeapons[selectedSMGSWeapon].weaponValue.ToString();

            if (ObscuredPrefs.GetInt("pwScore") <= smgsWeapons[selectedSMGSWeapon].weaponValue)
            {
                Equip.interactable = false;
                EquipText.color = new Color32(255, 255, 255, 100);
            }

            else
            {
                Equip.interactable = true;
                EquipText.color = new Color32(255, 255, 255, 180);
            }
        }

        // Last of the category blocks. At most one block applies per frame, because categories are
        // compared against one selected name.
        if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
        {
            WeaponName.text = snipersWeapons[selectedSnipersWeapon].weaponName;
            WeaponAmmo.text = snipersWeapons[selectedSnipersWeapon].weaponAmmo;
            WeaponFireRate.text = snipersWeapons[selectedSnipersWeapon].weaponFireRate;
            WeaponDamage.text = snipersWeapons[selectedSnipersWeapon].weaponDamage;
            WeaponValue.text = snipersWeapons[selectedSnipersWeapon].weaponValue.ToString();

            if (ObscuredPrefs.GetInt("pwScore") <= snipersWeapons[selectedSnipersWeapon].weaponValue)
            {
                Equip.interactable = false;
                EquipText.color = new Color32(255, 255, 255, 100);
            }

            else
            {
                Equip.interactable = true;
                EquipText.color = new Color32(255, 255, 255, 180);
            }
        }
    }

    /// <summary>
    /// Initial Fade Event
    /// </summary>
    public IEnumerator FadeIn(float t)
    {
        // Alpha is set to the time remaining, so t doubles as duration and start alpha. With t =
        // 1, the image fades from opaque to clear over about one second. The guard flag blocks
        // overlapping fades.
        if (FadeImage == null || isFadeEvent) { yield break; }
        isFadeEvent=true;
        FadeImage.gameObject.SetActive(true);
        Color c = FadeImage.color;
        while (t > 0)
        {
            t -= Time.deltaTime;
            c.a = t;
            FadeImage.color = c;
            yield return null;
        }
        // The image object is disabled once the remaining time reaches zero, and the guard is
        // released.
        FadeImage.gameObject.SetActive(false);
        isFadeEvent = false;
    }

    /// <summary>
    /// leave game fade event
    /// </summary>
    public IEnumerator FadeOut(float t)
    {
        // Raises alpha by the frame time from its current value until it reaches t. Starting at
        // alpha 0 with t = 2, that takes about two seconds. The image is left active at the end.
        if (FadeImage == null || isFadeEvent) { yield break; }
        isFadeEvent=true;
        FadeImage.gameObject.SetActive(true);
        Color c = FadeImage.color;
        while (c.a < t)
        {
            c.a += Time.deltaTime;
            FadeImage.color = c;
            yield return null;
        }
        isFadeEvent = false;
    }

    /// <summary>
    /// Parameterless entry point for UI events, which cannot start a coroutine with an argument
    /// directly. It runs FadeOut with a target of 2.
    /// </summary>
    public void Fade()
    {
        StartCoroutine(FadeOut(2));
    }

    /// <summary>
    /// Looks up bl_Lobby on first use and caches it in m_Lobby. Later reads skip the lookup.
    /// </summary>
    bl_Lobby Lobby
    {
        get
        {
            if(m_Lobby == null)
            {
                m_Lobby = GetComponent<bl_Lobby>();
            }
            return m_Lobby;
        }
    }

    /// <summary>
    /// Once the Photon lobby is joined, the loading panel gives way to the room list.
    /// </summary>
    public override void OnJoinedLobby()
    {
        Debug.Log("We joined the lobby.");
        Loading.SetActive(false);
        Rooms.SetActive(true);
    }

    /// <summary>
    /// Shows the loading panel with a room-connection message while the joined room is handled.
    /// </summary>
    public override void OnJoinedRoom()
    {
        
            Loading.SetActive(true);
            LoadingText.text = "Connecting to room..";
    }

    /// <summary>
    /// Photon calls these callbacks by method name, so the names must stay as they are. Each hides
    /// the loading panel and restores the default loading text for the next attempt.
    /// </summary>
    void OnPhotonJoinRoomFailed()
    {
        Loading.SetActive(false);
        LoadingText.text = "Connecting to server..";
    }

    void OnPhotonCreateRoomFailed()
    {
        Loading.SetActive(false);
        LoadingText.text = "Connecting to server..";
    }

    /// <summary>
    /// Moves the category index without wrapping, between 0 and 6. It resets every weapon index to
    /// 0, hides all weapon models, shows the first model of the new category and updates the
    /// category label.
    /// </summary>
    public void ChangeCategory(bool value)
    {
        PlayButtonSound();

        if (value)
        {
            // The index stops rising at 6, so weaponTypes needs at least seven entries for forward
            // stepping to stay in range.
            if (selectedWeaponType != 6)
            {
                selectedWeaponType++;
            }
        }

        else
        {
            if (selectedWeaponType > 0)
            {
                selectedWeaponType--;
            }
        }

        // Resetting every per-category index keeps Update and EquipWeapon from reading a stale
        // index that may exceed the new category's list.
        selectedAssaultRiflesWeapon = 0;
        selectedGrenadesWeapon = 0;
        selectedLMGSWeapon = 0;
        selectedPistolsWeapon = 0;
        selectedShotgunsWeapon = 0;
        selectedSMGSWeapon = 0;
        selectedSnipersWeapon = 0;
        
        // Hides models across all categories, so a model from the previous category does not stay
        // visible.
        for (int i = 0; i < assaultRiflesWeapons.Count; i++)
        {
            assaultRiflesWeapons[i].weaponObject.SetActive(false);
        }

        for (int i = 0; i < grenadesWeapons.Count; i++)
        {
            grenadesWeapons[i].weaponObject.SetActive(false);
        }

        for (int i = 0; i < lmgsWeapons.Count; i++)
        {
            lmgsWeapons[i].weaponObject.SetActive(false);
        }

        for (int i = 0; i < pistolsWeapons.Count; i++)
        {
            pistolsWeapons[i].weaponObject.SetActive(false);
        }

        for (int i = 0; i < shotgunsWeapons.Count; i++)
        {
            shotgunsWeapons[i].weaponObject.SetActive(false);
        }

        for (int i = 0; i < smgsWeapons.Count; i++)
        {
            smgsWeapons[i].weaponObject.SetActive(false);
        }

        for (int i = 0; i < snipersWeapons.Count; i++)
        {
            snipersWeapons[i].weaponObject.SetActive(false);
        }

        // Shows entry 0, which matches the index reset above. Each category list must therefore
        // have at least one entry.
        if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
        {
            assaultRiflesWeapons[0].weaponObject.SetActive(true);
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
        {
            grenadesWeapons[0].weaponObject.SetActive(true);
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
        {
            lmgsWeapons[0].weaponObject.SetActive(true);
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
        {
            pistolsWeapons[0].weaponObject.SetActive(true);
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
        {
            shotgunsWeapons[0].weaponObject.SetActive(true);
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
        {
            smgsWeapons[0].weaponObject.SetActive(true);
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
        {
            snipersWeapons[0].weaponObject.SetActive(true);
        }

        // The label shows the raw category string from weaponTypes.
        WeaponCategory.text = weaponTypes[selectedWeaponType].weaponCategories;
    }

    /// <summary>
    /// Moves the weapon index inside the current category without wrapping. Grenades stop at Count
    /// - 1. The other categories stop at fixed indices, so each of those lists must be longer than
    /// its bound.
    /// </summary>
    public void ChangeWeapon(bool value)
    {
        PlayButtonSound();

        if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
        {
            if (value)
            {
                // Stops at index 7, so the assault rifle list needs at least eight entries.
                if (selectedAssaultRiflesWeapon != 7)
                {
                    selectedAssaultRiflesWeapon++;
                }
            }

            else
            {
                if (selectedAssaultRiflesWeapon > 0)
                {
                    selectedAssaultRiflesWeapon--;
                }
            }

            // Hides every model in the category, then shows the selected one, so exactly one model
            // of this category is visible.
            for (int i = 0; i < assaultRiflesWeapons.Count; i++)
            {
                assaultRiflesWeapons[i].weaponObject.SetActive(false);
            }

            assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponObject.SetActive(true);
        }

        else if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
        {
            if (value)
            {
                // The only category bounded by its list length, so adding grenades needs no other
                // change.
                if (selectedGrenadesWeapon != grenadesWeapons.Count - 1)
                {
                    selectedGrenadesWeapon++;
                }
            }

            else
            {
                if (selectedGrenadesWeapon > 0)
                {
                    selectedGrenadesWeapon--;
                }
            }

            for (int i = 0; i < grenadesWeapons.Count; i++)
            {
                grenadesWeapons[i].weaponObject.SetActive(false);
            }

            grenadesWeapons[selectedGrenadesWeapon].weaponObject.SetActive(true);
        }

        else if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
        {
            if (value)
            {
                // LMGS stop at index 2, which needs at least three entries. Pistols below use the
                // same bound.
                if (selectedLMGSWeapon != 2)
                {
                    selectedLMGSWeapon++;
                }
            }

            else
            {
                if (selectedLMGSWeapon > 0)
                {
                    selectedLMGSWeapon--;
                }
            }

            for (int i = 0; i < lmgsWeapons.Count; i++)
            {
                lmgsWeapons[i].weaponObject.SetActive(false);
            }

            lmgsWeapons[selectedLMGSWeapon].weaponObject.SetActive(true);
        }

        else if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
        {
            if (value)
            {
                if (selectedPistolsWeapon != 2)
                {
                    selectedPistolsWeapon++;
                }
            }

            else
            {
                if (selectedPistolsWeapon > 0)
                {
                    selectedPistolsWeapon--;
                }
            }

            for (int i = 0; i < pistolsWeapons.Count; i++)
            {
                pistolsWeapons[i].weaponObject.SetActive(false);
            }

            pistolsWeapons[selectedPistolsWeapon].weaponObject.SetActive(true);
        }

        else if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
        {
            if (value)
            {
                // Shotguns and SMGS stop at index 3, which needs at least four entries each.
                if (selectedShotgunsWeapon != 3)
                {
                    selectedShotgunsWeapon++;
                }
            }

            else
            {
                if (selectedShotgunsWeapon > 0)
                {
                    selectedShotgunsWeapon--;
                }
            }

            for (int i = 0; i < shotgunsWeapons.Count; i++)
            {
                shotgunsWeapons[i].weaponObject.SetActive(false);
            }

            shotgunsWeapons[selectedShotgunsWeapon].weaponObject.SetActive(true);
        }

        else if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
        {
            if (value)
            {
                if (selectedSMGSWeapon != 3)
                {
                    selectedSMGSWeapon++;
                }
            }

            else
            {
                if (selectedSMGSWeapon > 0)
                {
                    selectedSMGSWeapon--;
                }
            }

            for (int i = 0; i < smgsWeapons.Count; i++)
            {
                smgsWeapons[i].weaponObject.SetActive(false);
            }

            smgsWeapons[selectedSMGSWeapon].weaponObject.SetActive(true);
        }

        else if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
        {
            if (value)
            {
                // Snipers stop at index 1, which needs at least two entries.
                if (selectedSnipersWeapon != 1)
                {
                    selectedSnipersWeapon++;
                }
            }

            else
            {
                if (selectedSnipersWeapon > 0)
                {
                    selectedSnipersWeapon--;
                }
            }

            for (int i = 0; i < snipersWeapons.Count; i++)
            {
                snipersWeapons[i].weaponObject.SetActive(false);
            }

            snipersWeapons[selectedSnipersWeapon].weaponObject.SetActive(true);
        }
    }

    /// <summary>
    /// Saves the selected weapon's name into its slot key, but only when pwScore is strictly above
    /// its value. Pistols go to Slot2, grenades to Slot4, and every other category to Slot3.
    /// UpdateSlots always runs afterward, even when nothing was saved.
    /// </summary>
    public void EquipWeapon()
    {
        PlayButtonSound();

        if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
        {
            if (ObscuredPrefs.GetInt("pwScore") > assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponValue)
            {
                ObscuredPrefs.SetString("Slot3", assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponName);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
        {
            if (ObscuredPrefs.GetInt("pwScore") > grenadesWeapons[selectedGrenadesWeapon].weaponValue)
            {
                ObscuredPrefs.SetString("Slot4", grenadesWeapons[selectedGrenadesWeapon].weaponName);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
        {
            if (ObscuredPrefs.GetInt("pwScore") > lmgsWeapons[selectedLMGSWeapon].weaponValue)
            {
                ObscuredPrefs.SetString("Slot3", lmgsWeapons[selectedLMGSWeapon].weaponName);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
        {
            if (ObscuredPrefs.GetInt("pwScore") > pistolsWeapons[selectedPistolsWeapon].weaponValue)
            {
                ObscuredPrefs.SetString("Slot2", pistolsWeapons[selectedPistolsWeapon].weaponName);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
        {
            if (ObscuredPrefs.GetInt("pwScore") > shotgunsWeapons[selectedShotgunsWeapon].weaponValue)
            {
                ObscuredPrefs.SetString("Slot3", shotgunsWeapons[selectedShotgunsWeapon].weaponName);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
        {
            if (ObscuredPrefs.GetInt("pwScore") > smgsWeapons[selectedSMGSWeapon].weaponValue)
            {
                ObscuredPrefs.SetString("Slot3", smgsWeapons[selectedSMGSWeapon].weaponName);
            }
        }

        if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
        {
            if (ObscuredPrefs.GetInt("pwScore") > snipersWeapons[selectedSnipersWeapon].weaponValue)
            {
                ObscuredPrefs.SetString("Slot3", snipersWeapons[selectedSnipersWeapon].weaponName);
            }
        }

        UpdateSlots();
    }

    /// <summary>
    /// For each slot and category pair whose name string contains the saved name, it hides every
    /// MeshRenderer under the slot and enables the one on the child named exactly as saved. That
    /// child must be a direct child carrying a MeshRenderer.
    /// </summary>
    void UpdateSlots()
    {
        // Slot3 is checked against five categories. A name that appears in more than one string is
        // handled more than once, but each pass hides all renderers and enables the same child, so
        // the result is the same.
        if(!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")) && assaultRiflesWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
        {
            MeshRenderer[] Meshs = Slot3.GetComponentsInChildren<MeshRenderer>();

            for(int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].enabled = false;
            }

            Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        // Grenades have their own Slot4 key, so this is the only block that touches Slot4.
        if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot4")) && grenadesWeapons_List.Contains(ObscuredPrefs.GetString("Slot4")))
        {
            MeshRenderer[] Meshs = Slot4.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].enabled = false;
            }

            Slot4.transform.FindChild(ObscuredPrefs.GetString("Slot4")).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")) && lmgsWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
        {
            MeshRenderer[] Meshs = Slot3.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].enabled = false;
            }

            Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        // Slot2 is never empty after Start's default. This block applies whenever the saved name
        // appears in the pistol string.
        if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot2")) && pistolsWeapons_List.Contains(ObscuredPrefs.GetString("Slot2")))
        {
            MeshRenderer[] Meshs = Slot2.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].enabled = false;
            }

            Slot2.transform.FindChild(ObscuredPrefs.GetString("Slot2")).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")) && shotgunsWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
        {
            MeshRenderer[] Meshs = Slot3.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].enabled = false;
            }

            Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")) && smgsWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
        {
            MeshRenderer[] Meshs = Slot3.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].enabled = false;
            }

            Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")) && snipersWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
        {
            MeshRenderer[] Meshs = Slot3.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < Meshs.Length; i++)
            {
                Meshs[i].enabled = false;
            }

            Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Serializable so weaponTypes can be edited as a list in the inspector. It holds only the
    /// category name used in the string comparisons.
    /// </summary>
    [System.Serializable]
    public class WeaponTypes
    {
        public string weaponCategories;
    }

    /// <summary>
    /// One entry of the assault rifle catalogue. The text fields are shown as-is by Update. The
    /// other weapon classes below share this shape and use.
    /// </summary>
    [System.Serializable]
    public class AssaultRiflesWeapons
    {
        /// <summary>
        /// Preview model shown or hidden by ChangeCategory and ChangeWeapon.
        /// </summary>
        public GameObject weaponObject;
        /// <summary>
        /// Also used as the saved slot value and as the child name UpdateSlots looks up under the
        /// slot transform, so the two must match exactly.
        /// </summary>
        public string weaponName;
        public string weaponAmmo;
        public string weaponFireRate;
        public string weaponDamage;
        /// <summary>
        /// Score threshold. Equipping needs pwScore above it, so a value of 0 is equippable with a
        /// score of 1 or more.
        /// </summary>
        public int weaponValue;
    }

    /// <summary>
    /// Grenade entry. Its name is written to Slot4 and must match a child of the Slot4 transform.
    /// </summary>
    [System.Serializable]
    public class GrenadesWeapons
    {
        public GameObject weaponObject;
        public string weaponName;
        public string weaponAmmo;
        public string weaponFireRate;
        public string weaponDamage;
        public int weaponValue;
    }

    /// <summary>
    /// LMGS entry. Its name goes to Slot3, shared with assault rifles, shotguns, SMGS and snipers.
    /// </summary>
    [System.Serializable]
    public class LMGSWeapons
    {
        public GameObject weaponObject;
        public string weaponName;
        public string weaponAmmo;
        public string weaponFireRate;
        public string weaponDamage;
        public int weaponValue;
    }

    /// <summary>
    /// Pistol entry. Its name is written to Slot2, which Start seeds when empty.
    /// </summary>
    [System.Serializable]
    public class PistolsWeapons
    {
        public GameObject weaponObject;
        public string weaponName;
        public string weaponAmmo;
        public string weaponFireRate;
        public string weaponDamage;
        public int weaponValue;
    }

    /// <summary>
    /// Shotgun entry. Its name goes to Slot3.
    /// </summary>
    [System.Serializable]
    public class ShotgunsWeapons
    {
        public GameObject weaponObject;
        public string weaponName;
        public string weaponAmmo;
        public string weaponFireRate;
        public string weaponDamage;
        public int weaponValue;
    }

    /// <summary>
    /// SMGS entry. Its name goes to Slot3.
    /// </summary>
    [System.Serializable]
    public class SMGSWeapons
    {
        public GameObject weaponObject;
        public string weaponName;
        public string weaponAmmo;
        public string weaponFireRate;
        public string weaponDamage;
        public int weaponValue;
    }

    /// <summary>
    /// Sniper entry. Its name goes to Slot3.
    /// </summary>
    [System.Serializable]
    public class SnipersWeapons
    {
        public GameObject weaponObject;
        public string weaponName;
        public string weaponAmmo;
        public string weaponFireRate;
        public string weaponDamage;
        public int weaponValue;
    }
}
