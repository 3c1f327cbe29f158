/*
 * Tests of play inside a match. Each one builds the setup with Play.Match, which creates a room
 * from the lobby and spawns the local player, and usually Play.Remote, which adds a second
 * networked player and sends its first sync. Further command lines are then typed with Do, and the
 * tests check scene objects, Photon custom properties and the lines collected in Stage.Output.
 * Timing is part of what they check: damage sent before a "wait 5" after joining produces no
 * DoDamage RPC, so most kill tests wait first.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MatchTests
{
    /// <summary>
    /// The local player's network name; its spawned object carries the same name, so Obj(Me) finds
    /// it.
    /// </summary>
    static string Me { get { return PhotonNetwork.player.name; } }

    /// <summary>
    /// Grenade ammo is 6 only for TDM with "M84 Grenade" stored in the Slot4 preference; sniper
    /// mode or an empty slot leaves it at 0.
    /// </summary>
    [Theory]
    [InlineData("TDM", "M84 Grenade", 6)]
    [InlineData("SNIPER", "M84 Grenade", 0)]
    [InlineData("TDM", "", 0)]
    public void SpawnSetsTeamGrenadesRigAndSkin(string mode, string slot4, int grenades)
    {
        Play.Match(mode, "Blue", slot4);
        // Spawning writes the team and zeroed kill and death counts into the local player's custom
        // properties.
        Assert.Equal(new object[] { "Blue", 0, 0 }, new[] { "TeamName", "Kills", "Deaths" }.Select(k => PhotonNetwork.player.customProperties[k]).ToArray());
        Assert.Equal(grenades, Get<bl_GameController>("GameController")._grenadeAmmo);
        GameObject player = Obj(Me);
        Assert.True(player.GetComponent<PhotonView>().isMine);
        // The spawn position is read back from the printed instantiate line. The text after " at
        // (" has its ")" trimmed and is split on ", ", so "(1.5, 0.2, -3.0)" gives x, y and z
        // strings.
        string[] at = Stage.Output.Single(l => l.StartsWith("-> instantiate Player")).Split(" at (")[1].TrimEnd(')').Split(", ");
        // The height is dropped so that only the ground distance counts. The invariant culture
        // makes "1.5" parse the same under any locale.
        Vector3 spawned = new Vector3(float.Parse(at[0], System.Globalization.CultureInfo.InvariantCulture), 0, float.Parse(at[2], System.Globalization.CultureInfo.InvariantCulture));
        // The spawn passes if it lies within the SpawnRadius of either spawn point.
        Assert.True(new[] { "SpawnPoint1", "SpawnPoint2" }.Any(s => Vector3.Distance(Obj(s).transform.position, spawned) <= Get<bl_SpawnPoint>(s).SpawnRadius));
        Assert.NotNull(GameObject.FindWithTag("Player").GetComponent<FPSPlayer>());
        // The local player's Character holder is hidden, yet exactly one of its children, a skin,
        // stays active under it.
        Assert.False(Obj(Me + "/Character").activeSelf);
        Assert.Single(Obj(Me + "/Character").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
    }

    [Fact]
    public void RemotePlayerTakesItsUpdatesAndIsProtectedAtFirst()
    {
        Play p = Play.Match().Remote("Bob", "Red");
        GameObject bob = Obj("Bob");
        Assert.Equal("Remote", bob.tag);
        PlayerSync sync = bob.GetComponent<PlayerSync>();
        // This hit comes straight after joining, so no DoDamage RPC is sent: a new remote player
        // is protected at first.
        p.Do("send Bob TotalDamage 40");
        Assert.False(Printed("-> RPC DoDamage"));
        // The first sync carried skin 3, so Skin3 is shown and Skin1 is hidden.
        Assert.True(Obj("Bob/Character/Skin3").activeSelf && !Obj("Bob/Character/Skin1").activeSelf);
        Assert.Equal(50, sync.ragdoll_poolId);
        // The weapon holder of skin 3 becomes the parent of the third-person weapons.
        Assert.Same(sync.thirdPersonWeapons_3, sync.thirdPersonWeapons.parent);
        // Weapon 19 from the first sync is shown and its neighbour 18 is not.
        Assert.True(Obj("Bob/Character/Skin3/WeaponHolder/ThirdPersonWeapons/19").activeSelf);
        Assert.False(Obj("Bob/Character/Skin3/WeaponHolder/ThirdPersonWeapons/18").activeSelf);
        // Sorting descending makes the check independent of the order in which the two synced
        // animations are stored.
        Assert.Equal(new[] { "Up", "RifleHand" }, sync.AnimationComponent_3.playing.OrderByDescending(x => x).ToArray());
        Assert.Contains(bob.GetComponent<PlayerSync>().source.played, c => c.StartsWith("Step"));
        // After the wait the player has reached the synced position 0,0,5. The same hit now goes
        // out to All with the local name as its source. Health ends at 60 = 100 - 40, which shows
        // that the first hit counted for nothing.
        p.Do("wait 5", "send Bob TotalDamage 40");
        Assert.Equal(new Vector3(0, 0, 5), bob.transform.position);
        Assert.True(Printed("-> RPC DoDamage to All (40, " + Me + ")"));
        Assert.Equal(60f, (float)sync.currentHp);
    }

    [Fact]
    public void TeamMateShowsItsNameAndTakesNoDamage()
    {
        // A teammate on the local side's Blue team takes no DoDamage RPC even once the protection
        // wait has passed.
        Play p = Play.Match().Remote("Ann", "Blue").Do("wait 5", "send Ann TotalDamage 40");
        Assert.False(Printed("-> RPC DoDamage"));
        DrawPlayerName label = Get<DrawPlayerName>("Ann");
        Assert.True(label.enabled);
        // Only the blue channel of the name label's colour is compared.
        Assert.Equal(Color.blue.b, label.hpStyle.normal.textColor.b);
    }

    [Fact]
    public void ReloadPlaysTheWeaponsSound()
    {
        Play p = Play.Match().Remote("Bob", "Red");
        int view = Get<PhotonView>("Bob").viewID;
        // The fields are view, name, position, rotation, weapon 2, rotation, skin 3, team, two
        // animations and a flag. A Reload animation with weapon 2 plays the pistol reload clip on
        // the second audio source.
        p.Do("net sync " + view + " Bob 0,0,5 0,0,0,1 2 0,0,0,1 3 Red Idle Reload false", "wait 0.05");
        Assert.Equal("pistolReloadSound", Get<PlayerSync>("Bob").source2.played.Last());
    }

    [Fact]
    public void KillDropsPickupLeavesRagdollAndScores()
    {
        // The two hits add up to 40 + 70 = 110, which is more than the 100 health, so the player
        // dies.
        Play p = Play.Match().Remote("Bob", "Red").Do("wait 5", "send Bob TotalDamage 40", "send Bob TotalDamage 70", "wait 0.05");
        Assert.False(Obj("Bob/Character").activeSelf);
        Assert.True(Obj("PickUp_M16(Clone)").activeSelf);
        // The dropped pickup is thrown at a speed of 4, checked to 3 decimals.
        Assert.Equal(4f, Get<Rigidbody>("PickUp_M16(Clone)").velocity.magnitude, 3);
        Assert.True(Obj("Ragdoll_3(Clone)").activeSelf);
        Assert.Contains("killed", Text("KillFeedText"));
        Assert.Contains(">Bob</color>", Text("KillFeedText"));
        Assert.Equal(1, ObscuredPrefs.GetInt("score"));
        Assert.Equal(1, PhotonNetwork.player.customProperties["Kills"]);
        // The local player is on Blue, so the kill scores for Team1. The next test shows that Red
        // kills score for Team2.
        Assert.Equal(1, PhotonNetwork.room.customProperties["Team1Score"]);
        Assert.Equal(0, PhotonNetwork.room.customProperties["Team2Score"]);
        // Damage to a player who is already dead adds no second kill.
        p.Do("send Bob TotalDamage 70");
        Assert.Equal(1, PhotonNetwork.player.customProperties["Kills"]);
    }

    [Fact]
    public void KillByTheSecondTeamScoresForIt()
    {
        Play.Match("TDM", "Red").Remote("Bob", "Blue").Do("wait 5", "send Bob TotalDamage 110", "wait 0.05");
        Assert.Equal(0, PhotonNetwork.room.customProperties["Team1Score"]);
        Assert.Equal(1, PhotonNetwork.room.customProperties["Team2Score"]);
    }

    /// <summary>
    /// When the victim has 3 kills, the killer becomes the Berserker. When the victim has 0 kills,
    /// the room property stays null.
    /// </summary>
    [Theory]
    [InlineData(3, "Berserker")]
    [InlineData(0, null)]
    public void BerserkerPassesToWhoeverKillsTheLeader(int bobKills, string expected)
    {
        Play p = Play.Match("BERSERKER").Remote("Bob", "Red");
        NetStandIn.Player("Bob").customProperties["Kills"] = bobKills;
        p.Do("wait 5", "send Bob TotalDamage 110", "wait 0.05");
        Assert.Equal(expected == null ? null : Me, PhotonNetwork.room.customProperties["Berserker"]);
    }

    /// <summary>
    /// Each synced weapon id drops its own pickup prefab. Weapon 1 drops none, so FirstOrDefault
    /// yields null.
    /// </summary>
    [Theory]
    [InlineData(2, "PickUp_M1911(Clone)")]
    [InlineData(13, "PickUp_SVD-Dragunov(Clone)")]
    [InlineData(25, "PickUp_M84Grenade(Clone)")]
    [InlineData(1, null)]
    public void WeaponDropsItsOwnPickup(int weapon, string pickup)
    {
        Play p = Play.Match().Remote("Bob", "Red");
        int view = Get<PhotonView>("Bob").viewID;
        p.Do("net sync " + view + " Bob 0,0,5 0,0,0,1 " + weapon + " 0,0,0,1 3 Red Idle Null false", "wait 5", "send Bob TotalDamage 110", "wait 0.05");
        Assert.Equal(pickup, Stage.Live().Select(o => o.name).FirstOrDefault(n => n.StartsWith("PickUp_")));
    }

    [Fact]
    public void GunGameDropsNothing()
    {
        Play.Match("GUN GAME").Remote("Bob", "Red").Do("wait 5", "send Bob TotalDamage 110", "wait 0.05");
        Assert.DoesNotContain(Stage.Live(), o => o.name.StartsWith("PickUp_"));
        Assert.True(Obj("Ragdoll_3(Clone)").activeSelf);
    }

    [Fact]
    public void OwnDeathCountsRagdollRespawnsAndFreeLookTakesOver()
    {
        Play p = Play.Match();
        int view = Get<PhotonView>(Me).viewID;
        // The joined player sends DoDamage 30 at the local view: health falls from 100 to 70 in
        // both FPSPlayer and PlayerSync.
        p.Do("net join Ann TeamName=Red", "net rpc " + view + " DoDamage 30 Ann", "wait 0.05");
        Assert.Equal(70f, GameObject.FindWithTag("Player").GetComponent<FPSPlayer>().hitPoints);
        Assert.Equal(70f, (float)Get<PlayerSync>(Me).currentHp);
        // A further 80 would take health to -10, but it reads 0, and one death is counted.
        p.Do("net rpc " + view + " DoDamage 80 Ann", "wait 0.05");
        Assert.Equal(0f, GameObject.FindWithTag("Player").GetComponent<FPSPlayer>().hitPoints);
        Assert.Equal(1, PhotonNetwork.player.customProperties["Deaths"]);
        GameObject ragdoll = Obj("Ragdoll");
        // The ragdoll is detached from any parent, so it outlives the destroyed player object.
        Assert.True(ragdoll.activeSelf && ragdoll.transform.parent == null);
        // Three seconds after death the view is destroyed and the free-look camera takes over.
        p.Do("wait 3");
        Assert.True(Printed("-> destroy view " + view));
        Assert.True(Get<Camera>("FreeLookCameraRig/Camera").enabled);
        // At 5.1 seconds in total a new player is instantiated with the next view id (old id + 1)
        // and full health.
        p.Do("wait 2.1");
        Assert.True(Printed("-> instantiate Player view " + (view + 1)));
        Assert.Equal(100f, GameObject.FindWithTag("Player").GetComponent<FPSPlayer>().hitPoints);
    }

    [Fact]
    public void ZombieDeathCountsTheSurvivors()
    {
        Play p = Play.Match("ZOMBIE");
        int view = Get<PhotonView>(Me).viewID;
        // In ZOMBIE mode the other player is still on Blue, so one survivor is reported and the
        // kill feed stays empty.
        p.Do("net join Ann TeamName=Blue", "net rpc " + view + " DoDamage 200 Ann", "wait 0.05");
        Assert.True(Printed("Survivors left: 1"));
        Assert.Equal("", Text("KillFeedText"));
        // Once the other player is moved to Red, CheckSurvivors writes the round-over message.
        NetStandIn.Player("Ann").customProperties["TeamName"] = "Red";
        Get<bl_GameController>("GameController").CheckSurvivors();
        Assert.Contains("round is over", Text("KillFeedText"));
    }

    [Fact]
    public void GrenadeThrowsGoToOthersAndTheirsArePooledWithoutDamage()
    {
        Play p = Play.Match().Remote("Bob", "Red");
        // A local throw is sent to Others with its arguments, and the assertion below shows that
        // it creates no local Grenade clone.
        p.Do("send " + Me + " Grenade 0,0,1 12 2 2 3 3 0.5");
        Assert.True(Printed("-> RPC _Grenade to Others ((0.0, 0.0, 1.0), 12, 2, 2, 3, 3, 0.5)"));
        Assert.DoesNotContain(Stage.Live(), o => o.name == "Grenade(Clone)");
        // A throw from the remote player spawns a clone moving at forward × 12, that is (0, 0,
        // 12). Its damage is disabled and its fuse is 1.7, checked to 1 decimal.
        p.Do("net rpc Bob _Grenade 0,0,1 12 2 2 3 3 0.5");
        GameObject grenade = Obj("Grenade(Clone)");
        Assert.Equal(new Vector3(0, 0, 12), grenade.GetComponent<Rigidbody>().velocity);
        Assert.True(grenade.GetComponent<ExplosiveObject>().DisableDamage);
        Assert.Equal(1.7f, grenade.GetComponent<GrenadeObject>().fuseTimeAmt, 1);
        // After the 2-second wait a second throw still leaves one live clone, so the pooled object
        // is reused rather than a new one added.
        p.Do("wait 2", "net rpc Bob _Grenade 0,0,1 12 2 2 3 3 0.5");
        Assert.Single(Stage.Live(), o => o.name == "Grenade(Clone)");
    }

    [Fact]
    public void LocalPlayerFollowsTheFirstPersonPlayerAndWritesItsState()
    {
        Play p = Play.Match();
        GameObject rig = GameObject.FindWithTag("Player");
        // The rig's position, health and weapon are set directly. After the wait, the networked
        // player object must follow the rig to within 0.1, copy its weapon and health, and print a
        // sync line with that position and rotation.
        rig.transform.position = new Vector3(3, 0, 4);
        rig.GetComponent<FPSPlayer>().hitPoints = 55;
        rig.GetComponent<PlayerWeapons>().currentWeapon = 7;
        p.Do("wait 2");
        Assert.True(Vector3.Distance(Obj(Me).transform.position, rig.transform.position) < 0.1f);
        Assert.Equal(7, Get<PlayerSync>(Me).currentWeapon);
        Assert.True(Printed("-> sync view " + Get<PhotonView>(Me).viewID + " (" + Me + ", (3.0, 0.0, 4.0), (0.0, 0.0, 0.0, 1.0), 7, (0.0, 0.0, 0.0, 1.0)"));
        Assert.Equal(55f, (float)Get<PlayerSync>(Me).currentHp);
    }
}
