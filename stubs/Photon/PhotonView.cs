// Stand-in for the networking library (Photon PUN): the networked view and the library's script
// base classes.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    /// <summary>The callbacks arrive by method name; these are the overridable ones.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnDisconnectedFromPhoton() { }
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    [NonSerialized] public PhotonPlayer owner;

    /// <summary>Views the local player owns, and scene views (owner 0) on the master client.</summary>
    public bool isMine
    {
        get { return ownerId == 0 ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player; }
    }

    public static PhotonView Find(int viewID)
    {
        foreach (GameObject go in Stage.Live())
        {
            PhotonView v = go.GetComponent<PhotonView>();
            if (v != null && v.viewID == viewID) return v;
        }
        return null;
    }

    /// <summary>
    /// Unlike PUN, this stub sends nothing to other clients and only prints the call. An
    /// AllViaServer call also runs here at once, whereas PUN runs it locally only when the server
    /// sends it back.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer
            || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        if (!(target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
            Stage.Print("-> RPC " + methodName + " to " + target + " (" + string.Join(", ", parameters.Select(PhotonNetwork.Format)) + ")");
        if (here) Execute(methodName, parameters, PhotonNetwork.player);
    }

    /// <summary>Runs the [PunRPC] method of that name on this view's object.</summary>
    internal void Execute(string methodName, object[] parameters, PhotonPlayer sender)
    {
        foreach (UnityEngine.MonoBehaviour mb in gameObject.components.OfType<UnityEngine.MonoBehaviour>().ToArray())
        {
            MethodInfo m = Stage.FindMethod(mb.GetType(), methodName);
            if (m == null || !m.IsDefined(typeof(PunRPC), false)) continue;
            object[] args = parameters;
            if (m.GetParameters().Length == parameters.Length + 1)
                args = parameters.Concat(new object[] { new PhotonMessageInfo { sender = sender, photonView = this } }).ToArray();
            Stage.Call(mb, methodName, args);
            return;
        }
        Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute.");
    }
}
