using UnityEngine;
using Xunit;
using static Play;

public class ConnectTests
{
    [Fact]
    public void CreatesTestRoomAndLoadsItsScene()
    {
        new Play("Connect").Do("key C", "wait 0.2");
        Assert.True(Printed("-> connect to region cae"));
        Assert.True(Printed("-> create room test as PlayerName"));
        Assert.Equal(64, PhotonNetwork.room.maxPlayers);
        Assert.True(Printed("Joined room") && Printed("Loading complete"));
        Assert.Equal("test", Stage.SceneName);
    }

    [Fact]
    public void JoinsAnotherClientsRoomButNotAMissingOne()
    {
        Play p = new Play("Connect").Do("key J", "wait 0.1");
        Assert.True(Printed("<- OnPhotonJoinRoomFailed (32758"));
        Assert.Equal("Connect", Stage.SceneName);
        p.Do("net room test max=8 players=2", "key J", "wait 0.2");
        Assert.Equal("test", Stage.SceneName);
        Assert.False(PhotonNetwork.isMasterClient);
    }
}
