// Stand-in for the networking library (Photon PUN) and its cloud: one local client in process. The
// rooms, the other players and their messages are played by the host through NetStandIn; what the
// local client sends is printed as "-> ...".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    static readonly List<Action> callbacks = new List<Action>();
    static readonly List<Action> held = new List<Action>();
    static readonly Dictionary<int, string> lastSent = new Dictionary<int, string>();
    static bool queueRunning = true;
    static int ownViews;
    internal static readonly List<Room> serverRooms = new List<Room>();

    public static bool connected;
    public static ClientState connectionStateDetailed = ClientState.PeerCreated;
    public static PhotonPlayer player = new PhotonPlayer(true, 1, "");
    public static Room room;

    public static string playerName { get { return player.name; } set { player.name = value; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }
    public static bool isMasterClient { get { return player.isMasterClient; } }

    /// <summary>While false, messages from other clients are held until it is set true again.</summary>
    public static bool isMessageQueueRunning
    {
        get { return queueRunning; }
        set
        {
            queueRunning = value;
            while (queueRunning && held.Count > 0)
            {
                Action a = held[0];
                held.RemoveAt(0);
                a();
            }
        }
    }

    internal static void Reset()
    {
        callbacks.Clear(); held.Clear(); lastSent.Clear(); serverRooms.Clear();
        queueRunning = true; ownViews = 0; connected = false; room = null;
        connectionStateDetailed = ClientState.PeerCreated;
        player = new PhotonPlayer(true, 1, "");
    }

    static void Later(Action a) { callbacks.Add(a); }

    internal static void Incoming(Action a)
    {
        if (queueRunning) a(); else held.Add(a);
    }

    internal static void Pump()
    {
        Action[] due = callbacks.ToArray();
        callbacks.Clear();
        foreach (Action a in due) a();
        if (room != null && Stage.frameCount % 6 == 0) SendSerializeViews();
    }

    static void SendSerializeViews()
    {
        foreach (GameObject go in Stage.Live())
        {
            PhotonView view = go.GetComponent<PhotonView>();
            if (view == null || !view.isMine || !go.activeInHierarchy) continue;
            PhotonStream stream = new PhotonStream(true, null);
            foreach (UnityEngine.MonoBehaviour mb in go.components.OfType<UnityEngine.MonoBehaviour>().ToArray())
                Stage.Call(mb, "OnPhotonSerializeView", new object[] { stream, new PhotonMessageInfo { sender = player, photonView = view } });
            if (stream.ToArray().Length == 0) continue;
            string sent = string.Join(", ", stream.ToArray().Select(Format));
            if (lastSent.TryGetValue(view.viewID, out string before) && before == sent) continue;
            lastSent[view.viewID] = sent;
            Stage.Print("-> sync view " + view.viewID + " (" + sent + ")");
        }
    }

    public static string Format(object value)
    {
        if (value is float f) return f.ToString(CultureInfo.InvariantCulture);
        if (value is string[] list) return string.Join("|", list);
        return value == null ? "null" : value.ToString();
    }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        Stage.Print("-> connect to region " + region + " (version " + gameVersion + ")");
        // connected turns true as soon as the call is made in this stub; in the library it stays
        // false until the server connection is established.
        connected = true;
        connectionStateDetailed = ClientState.ConnectingToMasterserver;
        Later(() =>
        {
            connectionStateDetailed = ClientState.ConnectedToMaster;
            Stage.Broadcast("OnConnectedToMaster", null);
            connectionStateDetailed = ClientState.JoinedLobby;
            Stage.Broadcast("OnJoinedLobby", null);
        });
        return true;
    }

    internal static void Drop()
    {
        connected = false;
        room = null;
        connectionStateDetailed = ClientState.Disconnected;
        Later(() => Stage.Broadcast("OnDisconnectedFromPhoton", null));
    }

    public static RoomInfo[] GetRoomList() { return serverRooms.Where(r => r.visible).ToArray(); }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // Only JoinedLobby is accepted here; the library also allows this call on the master
        // server outside a lobby.
        if (connectionStateDetailed != ClientState.JoinedLobby)
        {
            Debug.LogError("CreateRoom failed. Client is not on the master server or not yet ready to call operations.");
            return false;
        }
        Stage.Print("-> create room " + roomName + " as " + player.name + " (max " + roomOptions.MaxPlayers + ", props " + roomOptions.CustomRoomProperties
            + ", lobby props " + Format(roomOptions.CustomRoomPropertiesForLobby) + ")");
        connectionStateDetailed = ClientState.Joining;
        if (serverRooms.Any(r => r.name == roomName))
        {
            Failed("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist.");
            return true;
        }
        // A null or empty room name is used as is here, unlike the library, where the server then
        // assigns a unique name.
        Room created = new Room { name = roomName, maxPlayers = roomOptions.MaxPlayers, open = roomOptions.IsOpen, visible = roomOptions.IsVisible };
        // Every custom property reaches the room list here; the library's lobby list carries only
        // the keys named in CustomRoomPropertiesForLobby.
        foreach (KeyValuePair<object, object> p in roomOptions.CustomRoomProperties) created.customProperties[p.Key] = p.Value;
        serverRooms.Add(created);
        Enter(created);
        Later(() => Stage.Broadcast("OnCreatedRoom", null));
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (connectionStateDetailed != ClientState.JoinedLobby)
        {
            Debug.LogError("JoinRoom failed. Client is not on the master server or not yet ready to call operations.");
            return false;
        }
        Stage.Print("-> join room " + roomName + " as " + player.name);
        connectionStateDetailed = ClientState.Joining;
        Room target = serverRooms.FirstOrDefault(r => r.name == roomName);
        if (target == null) Failed("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
        else if (!target.open) Failed("OnPhotonJoinRoomFailed", 32764, "Game closed");
        else if (target.maxPlayers > 0 && target.playerCount >= target.maxPlayers) Failed("OnPhotonJoinRoomFailed", 32765, "Game full");
        else Enter(target);
        return true;
    }

    static void Failed(string callback, int code, string message)
    {
        Later(() =>
        {
            Stage.Print("<- " + callback + " (" + code + ", " + message + ")");
            connectionStateDetailed = ClientState.JoinedLobby;
            Stage.Broadcast(callback, new object[] { new object[] { (short)code, message } });
        });
    }

    static void Enter(Room target)
    {
        player.ID = target.nextActor++;
        target.players.Add(player);
        target.playerCount++;
        Later(() =>
        {
            room = target;
            connectionStateDetailed = ClientState.Joined;
            Stage.Broadcast("OnJoinedRoom", null);
        });
    }

    internal static PhotonPlayer AddPlayer(Room target, string name)
    {
        PhotonPlayer other = new PhotonPlayer(false, target.nextActor++, name);
        target.players.Add(other);
        target.playerCount++;
        return other;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (room == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects when connected to a room.");
            return null;
        }
        GameObject go = Spawn(prefabName, position, rotation, player, player.ID * 1000 + ++ownViews);
        if (go != null) Stage.Print("-> instantiate " + prefabName + " view " + go.GetComponent<PhotonView>().viewID + " at " + position);
        return go;
    }

    /// <summary>
    /// The data and group arguments are ignored here; the library hands data to the new object as
    /// its instantiation data.
    /// </summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (!isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
            return null;
        }
        int id = 1;
        while (PhotonView.Find(id) != null) id++;
        GameObject go = Spawn(prefabName, position, rotation, null, id);
        if (go != null) Stage.Print("-> instantiate scene object " + prefabName + " view " + id + " at " + position);
        return go;
    }

    internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner, int viewID)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
            return null;
        }
        return (GameObject)Stage.Clone(prefab, position, rotation, root =>
        {
            PhotonView view = root.GetComponent<PhotonView>();
            view.viewID = viewID;
            view.owner = owner;
            view.ownerId = owner == null ? 0 : owner.ID;
        });
    }

    /// <summary>
    /// Destroys any object with no ownership check; the library refuses with an error unless the
    /// local client owns the view or is the master client.
    /// </summary>
    public static void Destroy(GameObject targetGo)
    {
        Stage.Print("-> destroy view " + targetGo.GetComponent<PhotonView>().viewID);
        UnityEngine.Object.Destroy(targetGo);
    }
}
