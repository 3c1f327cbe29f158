/*
 * Drives the game's scenes through text commands for the tests. Each Play opens a scene in its own
 * Shell and seeds Stage, and Do runs command lines in order and returns the same Play so that
 * calls chain. The static helpers find objects by path and search Stage.Output by substring. Match
 * and Remote build the match setup the match tests rely on, and the assembly attribute runs tests
 * one at a time because scenes, network state and output are shared statics.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host's scenes and types its commands, as a player would.</summary>
public class Play
{
    readonly Shell shell;

    public Play(string scene, int seed = 1)
    {
        shell = new Shell(scene);
        Stage.Seed(seed);
    }

    public Play Do(params string[] lines)
    {
        foreach (string line in lines) shell.Execute(line);
        return this;
    }

    public static GameObject Obj(string path) { return Shell.Find(path); }
    public static T Get<T>(string path) { return Shell.Find(path).GetComponent<T>(); }
    public static string Text(string path) { return Get<Text>(path).text; }
    public static bool Printed(string fragment) { return Stage.Output.Any(l => l.Contains(fragment)); }
    public static int Count(string fragment) { return Stage.Output.Count(l => l.Contains(fragment)); }

    /// <summary>A room made in the lobby's create window, then its map loaded.</summary>
    public static Play Match(string mode = "TDM", string team = "Blue", string slot4 = "")
    {
        Play p = new Play("Lobby");
        p.Do("type RoomNameInput Battle");
        // The Slot4 preference is written only when a value is given, before the room is created.
        if (slot4 != "") p.Do("pref Slot4 " + slot4);
        bl_Lobby lobby = Get<bl_Lobby>("GameController");
        // The mode is picked by its position in the lobby's GameModes list.
        lobby.r_GameMode = System.Array.IndexOf(lobby.GameModes, mode);
        lobby.CurrentScene = 2;
        p.Do("send GameController CreateRoom", "wait 0.2");
        // A null team leaves the local player in the room without spawning.
        if (team != null) p.Do("send GameController SpawnPlayer " + team, "wait 0.1");
        return p;
    }

    /// <summary>Another player joins and spawns; its first update names it, with skin 3 and weapon 19.</summary>
    public Play Remote(string name, string team, string position = "0,0,5")
    {
        Do("net join " + name + " TeamName=" + team + " Kills=0 Deaths=0", "net spawn " + name + " Player " + position, "wait 0.05");
        // The last live PhotonView owned by that name is the player just spawned, and its id
        // addresses the sync that follows.
        PhotonView view = Stage.Live().Select(o => o.GetComponent<PhotonView>()).Last(v => v != null && v.owner != null && v.owner.name == name);
        return Do("net sync " + view.viewID + " " + name + " " + position + " 0,0,0,1 19 0,0,0,1 3 " + team + " Up RifleHand false", "wait 0.05");
    }
}
