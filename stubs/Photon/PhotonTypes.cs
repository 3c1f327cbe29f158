// Stand-in for the networking library (Photon PUN): players, rooms, options, streams and the
// library's enums and attributes. Only what the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    /// <summary>The library's property table: a missing key reads null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { return TryGetValue(key, out object value) ? value : null; }
            set { base[key] = value; }
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", this.Select(p => p.Key + "=" + PhotonNetwork.Format(p.Value))) + "}";
        }
    }
}

public enum CloudRegionCode { eu, us, asia, jp, au, usw, sa, cae, kr, @in, ru, rue, none }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ClientState { Uninitialized, PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Disconnected }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby { }

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsOpen = true;
    public bool IsVisible = true;
    public Hashtable CustomRoomProperties = new Hashtable();
    public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class PhotonPlayer
{
    public string name;
    public int ID;
    public readonly bool isLocal;
    public Hashtable customProperties = new Hashtable();

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        this.isLocal = isLocal;
        ID = actorID;
        this.name = name;
    }

    public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID; } }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        // Keys set to null are stored here; the library removes a property whose new value is
        // null.
        foreach (KeyValuePair<object, object> p in propertiesToSet) customProperties[p.Key] = p.Value;
        if (isLocal) UnityEngine.Stage.Print("-> player props " + name + " " + propertiesToSet);
    }

    public override string ToString() { return name; }
}

public class RoomInfo
{
    public string name;
    public int playerCount;
    public int maxPlayers;
    public bool open = true;
    public bool visible = true;
    public Hashtable customProperties = new Hashtable();
}

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterClientId = 1;
    internal int nextActor = 1;

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> p in propertiesToSet) customProperties[p.Key] = p.Value;
        UnityEngine.Stage.Print("-> room props " + propertiesToSet);
    }
}

public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int read;

    public PhotonStream(bool write, object[] incoming)
    {
        this.write = write;
        data = incoming == null ? new List<object>() : incoming.ToList();
    }

    public bool isWriting { get { return write; } }
    /// <summary>
    /// No direction check here; the library logs an error and does nothing when SendNext is used on
    /// a reading stream or ReceiveNext on a writing one.
    /// </summary>
    public void SendNext(object obj) { data.Add(obj); }
    public object ReceiveNext() { return data[read++]; }
    public object[] ToArray() { return data.ToArray(); }
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
    public PhotonView photonView;
}
