using UnityEngine;

public class bl_PhotonHelper : Photon.PunBehaviour
{
    /// <summary>
    /// True while the client is connected to the server.
    /// </summary>
    public bool isConnected
    {
        get
        {
            return PhotonNetwork.connected;
        }
    }
}
