/*
 * Tests of the lobby's room list, password entry and create window. Rooms are announced with "net
 * room" lines that carry their properties, and a "wait 5" lets the list refresh pick them up. The
 * tests check the row contents, what entering a room does in each of its states, how failed joins
 * and creates reset the loading panel, and how the create window's mode, map and player controls
 * step, wrap and build the new room's properties.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RoomTests
{
    /// <summary>
    /// A password-protected ZOMBIE room on Docks, whose password is "pw".
    /// </summary>
    const string Secret = "net room Secret max=8 players=1 RoomPass=pw MapName=Docks GameMode=ZOMBIE Team1Score=0 Team2Score=0";

    [Fact]
    public void RoomListRefreshesWithRowsOrTheEmptyText()
    {
        // After 1.1 seconds with no rooms, the list shows its empty text.
        Play p = new Play("Lobby").Do("wait 1.1");
        Assert.Equal("There is no room created yet. create your one.", Text("RoomListText"));
        p.Do("net room Arena max=8 players=3 RoomPass= MapName=Desert GameMode=TDM", "net room Full max=2 players=2 RoomPass= MapName=City GameMode=DM", Secret, "wait 5");
        bl_RoomInfo[] rows = Obj("RoomPanel").GetComponentsInChildren<bl_RoomInfo>();
        // Rows follow the order in which the rooms were announced.
        Assert.Equal(new[] { "Arena", "Desert", "3 / 8", "TDM", "Join" }, new[] { rows[0].RoomNameUI.text, rows[0].MapNameUI.text, rows[0].MaxPlayerUI.text, rows[0].TypeUI.text, rows[0].ButtonText.text });
        Assert.False(rows[0].LockIcon.enabled);
        // A full room's button reads "Full" and is dimmed below an alpha of 0.4.
        Assert.Equal("Full", rows[1].ButtonText.text);
        Assert.True(rows[1].ButtonText.color.a < 0.4f);
        Assert.True(rows[2].LockIcon.enabled);
        Assert.Equal("", Text("RoomListText"));
    }

    [Fact]
    public void EnterRoomByItsState()
    {
        Play p = new Play("Lobby").Do("net room Full max=2 players=2 RoomPass= MapName=City GameMode=DM", Secret, "wait 5");
        // Entering a full room only prints a message. Entering a locked room opens the password
        // panel and stores the room name in a preference.
        p.Do("send RoomPanel/0 EnterRoom");
        Assert.True(Printed("This Room is Full"));
        p.Do("send RoomPanel/1 EnterRoom");
        Assert.True(Obj("EnterPassword").activeSelf);
        Assert.Equal("Secret", PlayerPrefs.GetString("RoomName"));
        // A wrong password prints a message and never joins.
        p.Do("type PasswordInput nope", "send GameController EnterPassword", "wait 0.1");
        Assert.True(Printed("Wrong password for room Secret"));
        Assert.False(Printed("-> join room"));
        // The right password shows the connecting text at once. After the wait, the mode is saved
        // and the scene "Map_" plus the room's MapName is loaded.
        p.Do("type PasswordInput pw", "send GameController EnterPassword");
        Assert.Equal("Connecting to room..", Text("LoadingText"));
        p.Do("wait 0.1");
        Assert.Equal("ZOMBIE", PlayerPrefs.GetString("gameMode"));
        Assert.Equal("Map_Docks", Stage.SceneName);
    }

    [Fact]
    public void OpenRoomJoinsAndFailuresResetTheLoadingPanel()
    {
        Play p = new Play("Lobby").Do("net room Arena max=8 players=3 RoomPass= MapName=Desert GameMode=TDM", "wait 5");
        // With the room closed, the join fails with 32764 and the loading panel is hidden again.
        PhotonNetwork.GetRoomList().Single().open = false;
        p.Do("send RoomPanel/0 EnterRoom", "wait 0.05");
        Assert.True(Printed("<- OnPhotonJoinRoomFailed (32764, Game closed)"));
        Assert.False(Obj("Loading").activeSelf);
        // Creating a room under a name already in use fails with 32766, hides the loading panel
        // and resets its text.
        p.Do("type RoomNameInput Arena", "send GameController CreateRoom", "wait 0.05");
        Assert.True(Printed("<- OnPhotonCreateRoomFailed (32766"));
        Assert.False(Obj("Loading").activeSelf);
        Assert.Equal("Connecting to server..", Text("LoadingText"));
        PhotonNetwork.GetRoomList().Single().open = true;
        p.Do("send RoomPanel/0 EnterRoom", "wait 0.1");
        Assert.Equal("Map_Desert", Stage.SceneName);
    }

    [Fact]
    public void DisconnectedEnterRoomReloadsTheLobby()
    {
        // After a disconnect, EnterRoom reloads the Lobby scene instead of joining, so the
        // GameController is a new object.
        Play p = new Play("Lobby").Do("net room Arena max=8 players=1 RoomPass= MapName=Desert GameMode=TDM", "wait 5", "net disconnect", "wait 0.05");
        GameObject before = Obj("GameController");
        p.Do("send RoomPanel/0 EnterRoom", "wait 0.05");
        Assert.Equal("Lobby", Stage.SceneName);
        Assert.NotSame(before, Obj("GameController"));
        Assert.False(Printed("-> join room"));
    }

    [Fact]
    public void CreateWindowCyclesAndWraps()
    {
        // The window opens on Warehouse with a 5-minute time. Stepping the mode back from TDM
        // wraps to ZOMBIE and shows the Docks preview, and stepping forward returns to TDM.
        Play p = new Play("Lobby").Do("send GameController ChangeWindow CreateRoom");
        Assert.Equal("Warehouse", Text("MapNameText"));
        Assert.Equal("5 <size=12>Min</size>", Text("TimeText"));
        p.Do("send GameController ChangeGameMode false", "wait 0.1");
        Assert.Equal("ZOMBIE", Text("GameModeText"));
        Assert.Equal("Docks preview", Get<Image>("MapPreviewImage").sprite.name);
        p.Do("send GameController ChangeGameMode true");
        Assert.Equal("TDM", Text("GameModeText"));
        // Stepping the map back gives Desert with 10 players. Two steps forward return to
        // Warehouse with 8.
        p.Do("send GameController ChangeMap false", "wait 0.2");
        Assert.Equal("Desert preview", Get<Image>("MapPreviewImage").sprite.name);
        Assert.Equal("10", Text("MaxPlayersText"));
        p.Do("send GameController ChangeMap true", "send GameController ChangeMap true", "wait 0.2");
        Assert.Equal("Warehouse preview", Get<Image>("MapPreviewImage").sprite.name);
        Assert.Equal("8", Text("MaxPlayersText"));
    }

    [Fact]
    public void MapLackingTheModeIsSkippedInTheLastDirection()
    {
        // One map step forward and then one mode step forward land on DM with City. Stepping the
        // map back from there gives Warehouse.
        Play p = new Play("Lobby").Do("send GameController ChangeMap true", "wait 0.1");
        p.Do("send GameController ChangeGameMode true", "wait 0.1");
        Assert.Equal("DM", Text("GameModeText"));
        Assert.Equal("City preview", Get<Image>("MapPreviewImage").sprite.name);
        p.Do("send GameController ChangeMap false", "wait 0.1");
        Assert.Equal("Warehouse preview", Get<Image>("MapPreviewImage").sprite.name);
    }

    [Fact]
    public void PlayerCountFollowsTheMapUnlessThePlayerChangesIt()
    {
        // Once manual player counts are on, each step adds 2: 8 becomes 10 and then 12, and a
        // further step stays at 12. Turning manual counts off restores the map's 8.
        Play p = new Play("Lobby").Do("send GameController ChangingPlayer true", "send GameController ChangeMaxPlayer true", "wait 0.2");
        Assert.Equal("10", Text("MaxPlayersText"));
        p.Do("send GameController ChangeMaxPlayer true", "wait 0.2");
        Assert.Equal("12", Text("MaxPlayersText"));
        p.Do("send GameController ChangeMaxPlayer true", "wait 0.2");
        Assert.Equal("12", Text("MaxPlayersText"));
        p.Do("send GameController ChangingPlayer false", "wait 0.2");
        Assert.Equal("8", Text("MaxPlayersText"));
    }

    [Fact]
    public void CreateMakesTheRoomOthersSeeAndLoadsItsMap()
    {
        // The name input drops "#" and "!", so "My Room #1!" becomes "My Room 1".
        Play p = new Play("Lobby").Do("wait 0.1", "type RoomNameInput My Room #1!", "type RoomPasswordInput abc");
        Assert.Equal("My Room 1", Get<InputField>("RoomNameInput").text);
        p.Do("send GameController CreateRoom");
        // The loading panel appears as soon as CreateRoom is sent, before the room exists.
        Assert.True(Obj("Loading").activeSelf);
        p.Do("wait 0.1");
        RoomInfo made = PhotonNetwork.GetRoomList().Single();
        Assert.Equal("My Room 1", made.name);
        Assert.Equal(8, made.maxPlayers);
        // RoomTime 300 matches the window's 5 minutes (5 × 60 seconds), and both team scores start
        // at 0.
        Assert.Equal(new object[] { "abc", "Warehouse", "TDM", 300, 0, 0 },
            new[] { "RoomPass", "MapName", "GameMode", "RoomTime", "Team1Score", "Team2Score" }.Select(k => made.customProperties[k]).ToArray());
        Assert.Equal("Map_Warehouse", Stage.SceneName);
        // The player who creates the room becomes its master client.
        Assert.True(PhotonNetwork.isMasterClient);
    }
}
