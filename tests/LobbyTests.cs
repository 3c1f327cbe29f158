using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LobbyTests
{
    [Fact]
    public void ServerTitleAndChoice()
    {
        Play p = new Play("Lobby");
        Assert.Equal("North America", Text("ServerTitle"));
        p.Do("send GameController ChangeServer CR_Asia", "wait 0.1");
        Assert.Equal("CR_Asia", ObscuredPrefs.GetString("OnServer"));
        Assert.True(Printed("-> connect to region asia"));
        Assert.Equal("Asia", Text("ServerTitle"));
        Assert.Contains("JoinedLobby", Text("PhotonStatusText"));
        Assert.Contains("Asia", Text("PhotonRegionText"));
    }

    [Theory]
    [InlineData("CR_Europe", "Europe", "eu")]
    [InlineData("CR_Mars", "North America", "us")]
    public void SavedServerKeyPicksTitleAndRegion(string key, string title, string region)
    {
        Play p = new Play("Lobby");
        PlayerPrefs.SetString("OnServer", key);
        Stage.LoadNow("Lobby");
        p.Do("wait 0.1");
        Assert.Equal(title, Text("ServerTitle"));
        Assert.True(Printed("-> connect to region " + region));
    }

    [Fact]
    public void WindowsOpenOneAtATimeWithTheButtonSound()
    {
        Play p = new Play("Lobby").Do("wait 0.1", "send GameController ChangeWindow Options");
        Assert.True(Obj("Options").activeSelf);
        Assert.False(Obj("Rooms").activeSelf);
        Assert.Single(Get<AudioSource>("GameController").played);
        p.Do("send GameController ChangeWindow Contest");
        Assert.True(Obj("Contest").activeSelf && !Obj("Menu").activeSelf);
        p.Do("send GameController ChangeWindow Menu");
        Assert.True(!Obj("Contest").activeSelf && Obj("Menu").activeSelf && Obj("Rooms").activeSelf);
        Get<bl_Lobby>("GameController").ImportantUpdate = true;
        p.Do("send GameController ChangeWindow StandalonePopupUpdate");
        Assert.True(Obj("BlockUpdate").activeSelf && Obj("StandalonePopupUpdate").activeSelf);
    }

    [Fact]
    public void FadesAndSpinner()
    {
        Play p = new Play("Lobby").Do("send GameController Fade", "wait 1");
        Image fade = Get<Image>("FadeImage");
        Assert.InRange(fade.color.a, 0.9f, 1.1f);
        p.Do("wait 1.2", "send GameController FadeIn 1", "wait 0.5");
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        p.Do("wait 0.6");
        Assert.False(Obj("FadeImage").activeSelf);
        p.Do("send GameController ChangeWindow Loading", "wait 1");
        Image spinner = Get<Image>("Spinner");
        Assert.True(spinner.color.a > 0.8f && Obj("Spinner").transform.rotation.z != 0);
        Get<bl_LoadingEffect>("Spinner").Loading = false;
        p.Do("wait 2");
        Assert.True(spinner.color.a < 0.1f);
    }
}
