/*
 * After RespawnTime seconds, destroys any Player-tagged object, asks the bl_GameController to
 * spawn again on the local player's saved TeamName, then destroys this ragdoll.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour
{
    public float RespawnTime = 5.0f;

    public void RespawnAfter()
    {
        Invoke("Respawn", RespawnTime);
    }

    void Respawn()
    {
        GameObject oldPlayer = GameObject.FindWithTag("Player");
        if (oldPlayer != null)
        {
            Destroy(oldPlayer);
        }
        GameObject.FindWithTag("GameController").GetComponent<bl_GameController>().SpawnPlayer((string)PhotonNetwork.player.customProperties["TeamName"]);
        Destroy(gameObject);
    }
}
