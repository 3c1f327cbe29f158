/*
 * Tests of the lobby's ranking window, served by a WebStandIn over the default data folder. xUnit
 * builds a new instance of this class for each test and calls Dispose after it, so every test
 * starts with its own server and ends by shutting it down. Names reads the player names of the
 * rows under MapPanel in display order.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RankingTests : IDisposable
{
    readonly WebStandIn web = new WebStandIn(WebStandIn.DefaultDataFolder);

    public void Dispose() { web.Dispose(); }

    static string[] Names()
    {
        return Obj("MapPanel").GetComponentsInChildren<bl_RankInfo>().Select(r => r.PlayerName.text).ToArray();
    }

    [Fact]
    public void FirstPageFillsRowsAndPagesByEight()
    {
        Play p = new Play("Lobby").Do("send GameController ChangeWindow Ranking", "wait 0.1");
        bl_RankInfo[] rows = Obj("MapPanel").GetComponentsInChildren<bl_RankInfo>();
        // A page holds 8 rows.
        Assert.Equal(8, rows.Length);
        Assert.Equal(new[] { "2", "ELITE", "Sarah", "4870" }, new[] { rows[1].RankNumber.text, rows[1].Clan.text, rows[1].PlayerName.text, rows[1].Score.text });
        // The first two rows have names with green below 0.9, while the third row's green is a
        // full 1.
        Assert.True(rows[0].PlayerName.color.g < 0.9f && rows[1].PlayerName.color.g < 0.9f);
        Assert.Equal(1f, rows[2].PlayerName.color.g);
        Assert.Equal(4, rows[0].ProfileImage.sprite.texture.width);
        Assert.Equal(0.5f, rows[3].ProfileImage.color.a);
        Assert.True(rows[0].Profile.activeSelf);
        // Next loads the second page. Previous then returns to the first, and a second Previous at
        // the first page keeps the very same row object with the offset still 0.
        p.Do("send GameController Pagination Next", "wait 0.1");
        Assert.Equal("Kira", Names()[0]);
        p.Do("send GameController Pagination Previous", "wait 0.1");
        GameObject first = Obj("MapPanel/0");
        p.Do("send GameController Pagination Previous", "wait 0.1");
        Assert.Same(first, Obj("MapPanel/0"));
        Assert.Equal(0, Get<bl_LobbyUI>("GameController").offset);
    }

    [Fact]
    public void SearchUsesTheModeAndReportsNothingFound()
    {
        // A Clan search for "el" returns three rows, and a Name search for "na" returns two.
        Play p = new Play("Lobby").Do("send GameController ChangeWindow Ranking", "wait 0.1",
            "type search_text el", "type search_mode Clan", "send GameController SearchRank", "wait 0.1");
        Assert.Equal(new[] { "Sarah", "Hunter", "Bruno" }, Names());
        p.Do("type search_text na", "type search_mode Name", "send GameController SearchRank", "wait 0.1");
        Assert.Equal(new[] { "Lena", "Nadia" }, Names());
        // A search with no matches clears every row and shows the not-found text.
        p.Do("type search_text zzz", "send GameController SearchRank", "wait 0.1");
        Assert.Equal("Not found..", Text("RankText"));
        Assert.Empty(Names());
    }

    [Fact]
    public void ServerErrorShowsTheErrorText()
    {
        // The server is shut down before the window opens, so the request fails and the error text
        // is shown.
        web.Dispose();
        new Play("Lobby").Do("send GameController ChangeWindow Ranking", "wait 0.1");
        Assert.Equal("An problem occurred. Please try again later.", Text("RankText"));
    }

    [Fact]
    public void RowOpensProfileAndAvatarPopupOnlyWhenLoaded()
    {
        // The flag is raised only while the lobby starts, and the profile button of each row stays
        // hidden.
        bl_Login._poki = true;
        Play p = new Play("Lobby").Do("send GameController ChangeWindow Ranking", "wait 0.1");
        bl_Login._poki = false;
        Assert.False(Obj("MapPanel/0/Profile").activeSelf);
        // OpenWindow opens the given address with the row's player name appended.
        p.Do("send MapPanel/0 OpenWindow https://forum.example/profile/");
        Assert.True(Printed("OpenURL https://forum.example/profile/Marco"));
        // Row 3 has no loaded avatar, so asking for its popup shows nothing.
        p.Do("send MapPanel/3 ShowAvatarPopup");
        Assert.False(Obj("AvatarPopup").activeSelf);
        p.Do("send MapPanel/0 ShowAvatarPopup");
        Assert.True(Obj("AvatarPopup").activeSelf);
        Assert.Equal("avatar.png", Get<Image>("AvatarImage").sprite.name);
        p.Do("send MapPanel/0 HideAvatarPopup");
        Assert.False(Obj("AvatarPopup").activeSelf);
    }
}
