/*
 * Gets a GameObject's PhotonView viewID; throws if it has none.
 */
using UnityEngine;

public static class bl_Extensions
{
    public static int GetViewID(this GameObject go)
    {
        return go.GetComponent<PhotonView>().viewID;
    }
}
