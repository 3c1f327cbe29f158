using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class bl_GameController : bl_PhotonHelper
{
    public string PlayerPrefab = "Player";
    public string SurvivorsTeam; //ZOMBIE: the team that must stay alive
    public Text KillFeedText;
    public int MaxFeedLines = 5;
    [HideInInspector]
    public int _grenadeAmmo;

    private List<string> feed = new List<string>();

    void Start()
    {
        //The lobby pauses the messages while the map loads.
        PhotonNetwork.isMessageQueueRunning = true;
    }

    void OnEnable()
    {
        bl_EventHandler.OnLogMsn += OnLogMsn;
    }

    void OnDisable()
    {
        bl_EventHandler.OnLogMsn -= OnLogMsn;
    }

    void OnLogMsn(bl_LogInfo info)
    {
        feed.Add(info.m_Message);
        if (feed.Count > MaxFeedLines)
        {
            feed.RemoveAt(0);
        }
        KillFeedText.text = string.Join("\n", feed.ToArray());
    }

    /// <summary>
    /// Name of the room's player with the most kills; null while nobody has one.
    /// </summary>
    public string leadingPlayer
    {
        get
        {
            string leader = null;
            int most = 0;
            foreach (PhotonPlayer p in PhotonNetwork.playerList)
            {
                if (p.customProperties["Kills"] != null && (int)p.customProperties["Kills"] > most)
                {
                    most = (int)p.customProperties["Kills"];
                    leader = p.name;
                }
            }
            return leader;
        }
    }

    /// <summary>
    /// Called by the team buttons.
    /// </summary>
    public void SpawnPlayer(string team)
    {
        Hashtable h = new Hashtable();
        h.Add("TeamName", team);
        if (PhotonNetwork.player.customProperties["Kills"] == null)
        {
            h.Add("Kills", 0);
        }
        if (PhotonNetwork.player.customProperties["Deaths"] == null)
        {
            h.Add("Deaths", 0);
        }
        PhotonNetwork.player.SetCustomProperties(h);

        bl_SpawnPoint[] points = FindObjectsOfType<bl_SpawnPoint>();
        bl_SpawnPoint point = points[Random.Range(0, points.Length)];
        //Inside the square that fits in the spawn circle.
        float half = point.SpawnRadius * 0.7f;
        Vector3 offset = new Vector3(Random.Range(-half, half), 0, Random.Range(-half, half));
        PhotonNetwork.Instantiate(PlayerPrefab, point.transform.position + offset, point.transform.rotation, 0);
    }

    /// <summary>
    /// ZOMBIE: counts the other players still on the survivors' team and ends the round when none is left.
    /// </summary>
    public void CheckSurvivors()
    {
        int survivors = 0;
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if (p != PhotonNetwork.player && (string)p.customProperties["TeamName"] == SurvivorsTeam)
            {
                survivors++;
            }
        }
        Debug.Log("Survivors left: " + survivors);
        if (survivors == 0)
        {
            bl_EventHandler.OnLogMsnEvent(new bl_LogInfo("No survivors left: the round is over", Color.red, true));
        }
    }
}
