// Stand-in for the networking library's cloud (Photon): the stand-in's own calls that play the
// other clients for the host and the tests. Not a library API.
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class NetStandIn
{
    /// <summary>Clears the network state and hooks the callback pump into the stand-in's frames.</summary>
    public static void Reset()
    {
        PhotonNetwork.Reset();
        Stage.BeforeFrame += PhotonNetwork.Pump;
    }

    /// <summary>Another player's room appears in the lobby's list.</summary>
    public static void AddRoom(string roomName, int maxPlayers, int players, Hashtable properties)
    {
        Room r = new Room { name = roomName, maxPlayers = maxPlayers, playerCount = players, nextActor = players + 1 };
        foreach (var p in properties) r.customProperties[p.Key] = p.Value;
        PhotonNetwork.serverRooms.Add(r);
    }

    /// <summary>Another player joins the room this client is in.</summary>
    public static PhotonPlayer Join(string playerName, Hashtable properties)
    {
        if (PhotonNetwork.room == null) { Debug.LogError("Not in a room."); return null; }
        PhotonPlayer other = PhotonNetwork.AddPlayer(PhotonNetwork.room, playerName);
        foreach (var p in properties) other.customProperties[p.Key] = p.Value;
        return other;
    }

    public static PhotonPlayer Player(string playerName)
    {
        return PhotonNetwork.playerList.FirstOrDefault(p => p.name == playerName);
    }

    /// <summary>That player's client instantiates a networked prefab; the view is not ours.</summary>
    public static void Spawn(string playerName, string prefabName, Vector3 position)
    {
        PhotonPlayer owner = Player(playerName);
        if (owner == null || owner.isLocal) { Debug.LogError("No other player " + playerName + " in the room."); return; }
        int id = owner.ID * 1000 + 1;
        while (PhotonView.Find(id) != null) id++;
        PhotonNetwork.Incoming(() =>
        {
            GameObject go = PhotonNetwork.Spawn(prefabName, position, Quaternion.identity, owner, id);
            if (go != null) Debug.Log(playerName + " instantiated " + prefabName + " as view " + id);
        });
    }

    /// <summary>An RPC from another client reaches this object's view.</summary>
    public static void Rpc(GameObject target, string methodName, object[] parameters)
    {
        PhotonView view = target.GetComponent<PhotonView>();
        PhotonNetwork.Incoming(() => view.Execute(methodName, parameters, view.owner));
    }

    /// <summary>An update from the owner's OnPhotonSerializeView reaches this object.</summary>
    public static void Sync(GameObject target, object[] values)
    {
        PhotonView view = target.GetComponent<PhotonView>();
        PhotonNetwork.Incoming(() =>
        {
            foreach (UnityEngine.MonoBehaviour mb in target.components.OfType<UnityEngine.MonoBehaviour>().ToArray())
                Stage.Call(mb, "OnPhotonSerializeView", new object[] { new PhotonStream(false, values), new PhotonMessageInfo { sender = view.owner, photonView = view } });
        });
    }

    /// <summary>The connection to the server drops.</summary>
    public static void Disconnect() { PhotonNetwork.Drop(); }
}
