/*
 * Registers the match prefabs and builds the match scene in code. The prefabs are the vehicle
 * placeholders, the first-person rig, the networked Player with six skins, the grenade, the
 * pickups and the ragdolls. Build then sets up a GameController with the game, the options, a
 * PhotonView and the car spawner. Prefabs must run first, because Build loads these prefabs by
 * name for the car spawner and the object pool. Many fields are set through name strings, so these
 * arrays must match public field names on SpawnCarsInMap and PlayerSync.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The match scene (registered as "test" and under each lobby map's scene name), and the prefabs of
/// the networked player, its first-person rig, the vehicles and the pooled objects.
/// </summary>
public static class MatchScene
{
    /// <summary>
    /// Parallel to ShopPrefabs: entry i names a SpawnCarsInMap field that receives the prefab at
    /// the same index, so field Tank2 gets "Tank 2".
    /// </summary>
    public static readonly string[] ShopVehicles = { "Sedan", "Truck", "Muscle", "ArmyTruck", "ArmyTruck2", "Helicopter", "ArmoredVehicle", "APC", "APC2", "Tank2", "Tank", "AttackHelicopter" };
    static readonly string[] ShopPrefabs = { "Sedan_black", "Truck_black", "Muscle_red", "Army Truck 1", "Army Truck 2", "Helicopter_green", "Armored Vehicle (Tank)", "APC(Tank)", "APC 2(Tank)", "Tank 2", "Tank 1", "Attack Helicopter" };
    // spawn marker, the placeholder vehicle it holds (its kind), position
    static readonly object[][] Markers =
    {
        new object[] { "CarSpawn1", "Sedan_blue", new Vector3(10, 0, 10) },
        new object[] { "CarSpawn2", "Tank 1", new Vector3(-10, 0, 10) },
        new object[] { "CarSpawn3", "Helicopter_grey", new Vector3(0, 0, -15) },
    };
    /// <summary>
    /// Together with ShopPrefabs, these cover every vehicle kind that Markers holds.
    /// </summary>
    static readonly string[] KindPrefabs = { "Sedan_black", "Sedan_blue", "Sedan_green", "Sedan_white", "Helicopter_brown", "Helicopter_grey" };
    // pool id of each weapon pickup, from 23
    static readonly string[] Pickups = { "AK47", "AKS-74U", "Armsel_Striker", "AWM", "Benelli_M4", "Spare", "DesertEagle", "Famas", "M16", "M84Grenade", "M249",
        "M1911", "MG4", "MG36", "MP5", "MP7", "P90", "QBZ-95", "SA80", "Sawed-off", "SPAS-12", "SteyrAUG", "SVD-Dragunov", "UMP45", "XM8" };
    /// <summary>
    /// Each name is both a PlayerSync field that gets a blank clip and that clip's name in every
    /// skin's Animation.
    /// </summary>
    public static readonly string[] Clips = { "Idle", "Extra_Run", "Jump", "Up", "Left", "Right", "Down", "Knife", "ThrowGrenade", "Reload", "OnlyHand",
        "PistolHand", "RifleHand", "RifleSwitch", "PistolSwitch", "Ladder", "Crouch", "Crouch_Move", "Push" };

    /// <summary>
    /// Returns a prefab already registered under the name, otherwise registers a new one.
    /// Sedan_black is in both lists, so the second call reuses it.
    /// </summary>
    static GameObject Vehicle(string name)
    {
        GameObject existing = (GameObject)Resources.Load(name);
        return existing != null ? existing : Stage.Prefab(name, root =>
        {
            root.AddComponent<PhotonView>();
            root.AddComponent<Rigidbody>();
        });
    }

    public static void Prefabs()
    {
        foreach (string name in ShopPrefabs) Vehicle(name);
        foreach (string name in KindPrefabs) Vehicle(name);

        // Built first because the Player prefab adds it to its list of objects to instantiate
        // locally.
        GameObject rig = Stage.Prefab("FirstPersonPlayer", root =>
        {
            root.tag = "Player";
            FPSPlayer fps = root.AddComponent<FPSPlayer>();
            fps.PlayerWeaponsComponent = root.AddComponent<PlayerWeapons>();
            GameObject cam = Obj("MainCamera", root.transform, "MainCamera");
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            cam.AddComponent<CameraControl>().playerObj = root;
        });

        Stage.Prefab("Player", root =>
        {
            root.AddComponent<PhotonView>();
            PlayerSync ps = root.AddComponent<PlayerSync>();
            ps.Capsule = root.AddComponent<CapsuleCollider>();
            ps.characterAnimation = root.AddComponent<CharacterAnimator>();
            ps.characterAnimation.animationSyncHelper = "Idle";
            ps.characterAnimation.animationForHands = "Null";
            ps.drawPlayerName = root.AddComponent<DrawPlayerName>();
            ps.drawPlayerName.enabled = false;
            ps.currentHp = 100f;
            ps.Character = Obj("Character", root.transform);
            ps.setupCharacter = ps.Character.AddComponent<SetupCharacter>();
            foreach (string clip in Clips) Set(ps, clip, new AnimationClip { name = clip });
            for (int i = 1; i <= 6; i++)
            {
                GameObject skin = Obj("Skin" + i, ps.Character.transform);
                ps.setupCharacter.Skins.Add(skin);
                Animation anim = skin.AddComponent<Animation>();
                // The same clip objects stored on PlayerSync are shared by all six skins.
                foreach (string clip in Clips) anim.AddClip((AnimationClip)Get(ps, clip), clip);
                // Skin 2, for example, sets AnimationComponent_2, shoulderR_2, shoulderL_2 and
                // thirdPersonWeapons_2.
                Set(ps, "AnimationComponent_" + i, anim);
                Set(ps, "shoulderR_" + i, Obj("ShoulderR", skin.transform).transform);
                Set(ps, "shoulderL_" + i, Obj("ShoulderL", skin.transform).transform);
                Set(ps, "thirdPersonWeapons_" + i, Obj("WeaponHolder", skin.transform).transform);
            }
            ps.thirdPersonWeapons = Obj("ThirdPersonWeapons", root.transform).transform;
            // Makes 26 children named 0 to 25, so a numeric segment in Shell.Find reaches the same
            // child read as either index or name.
            for (int w = 0; w <= 25; w++) Obj(w.ToString(), ps.thirdPersonWeapons);
            ps.thirdPersonWeapons_base = ps.thirdPersonWeapons;
            ps.ragdoll = Obj("Ragdoll", root.transform, null, false);
            ps.ragdoll.AddComponent<RagdollController>().enabled = false;
            ps.walkSounds = new[] { new AudioClip { name = "Step1" }, new AudioClip { name = "Step2" } };
            ps.team_1 = new PlayerSync.AllTeams { teamName = "Blue", teamColor = Color.blue, teamColorHex = "3D7BFF" };
            ps.team_2 = new PlayerSync.AllTeams { teamName = "Red", teamColor = Color.red, teamColorHex = "FF4040" };
            ps.Spectator_Hex = "FFFFFF";
            ps.localObjectsToInstantiate.Add(rig);
            // The same Character object goes into both the local deactivate list and the remote
            // activate list.
            ps.localObjectsToDeactivate.Add(ps.Character);
            ps.remoteObjectsToActivate.Add(ps.Character);
            // Fill skips these four exact names and leaves them empty; the numbered fields already
            // hold objects, so Fill passes over them anyway.
            Fill(ps, "FPSPlayer", "AnimationComponent", "shoulderR", "shoulderL");
        });

        Stage.Prefab("Grenade", root =>
        {
            root.AddComponent<Rigidbody>();
            root.AddComponent<ExplosiveObject>();
            root.AddComponent<GrenadeObject>();
        });
        for (int i = 0; i < Pickups.Length; i++) Stage.Prefab("PickUp_" + Pickups[i], root => root.AddComponent<Rigidbody>());
        for (int i = 1; i <= 6; i++) Stage.Prefab("Ragdoll_" + i, root => root.AddComponent<Rigidbody>());
    }

    public static void Build()
    {
        GameObject gc = Obj("GameController", null, "GameController");
        bl_GameController game = Fill(gc.AddComponent<bl_GameController>());
        game.SurvivorsTeam = "Blue";
        UserOptionsManagerInGame options = Fill(gc.AddComponent<UserOptionsManagerInGame>());
        options.OptionsPanel.SetActive(false);
        // Fixed view id 1, so the path "1" in Shell.Find resolves to this GameController.
        PhotonView view = gc.AddComponent<PhotonView>();
        view.viewID = 1;
        SpawnCarsInMap cars = gc.AddComponent<SpawnCarsInMap>();
        cars.view = view;
        for (int i = 0; i < ShopVehicles.Length; i++) Set(cars, ShopVehicles[i], Resources.Load(ShopPrefabs[i]));

        Obj("SpawnPoint1").AddComponent<bl_SpawnPoint>();
        GameObject second = Obj("SpawnPoint2");
        second.transform.position = new Vector3(30, 0, 0);
        // The second point sits 30 units along x with SpawnSpace 5; the first keeps the origin.
        second.AddComponent<bl_SpawnPoint>().SpawnSpace = 5;

        // Each marker becomes a placed object with a child named after its vehicle kind, and that
        // name and transform are handed to the car spawner.
        foreach (object[] marker in Markers)
        {
            GameObject spot = Obj((string)marker[0]);
            spot.transform.position = (Vector3)marker[2];
            Obj((string)marker[1], spot.transform);
            cars.AddVehicleToList((string)marker[1], spot.transform);
        }

        AzuObjectPool pool = Obj("ObjectPool").AddComponent<AzuObjectPool>();
        pool.pooledObjects.Add(new AzuObjectPool.PoolObject { id = 16, prefab = (GameObject)Resources.Load("Grenade") });
        // Pickup i gets id 23 + i, so the 25 pickups run from 23 (AK47) to 47 (XM8).
        for (int i = 0; i < Pickups.Length; i++)
            pool.pooledObjects.Add(new AzuObjectPool.PoolObject { id = 23 + i, prefab = (GameObject)Resources.Load("PickUp_" + Pickups[i]) });
        // Ragdolls take ids 48 to 53, right after the last pickup.
        for (int i = 1; i <= 6; i++)
            pool.pooledObjects.Add(new AzuObjectPool.PoolObject { id = 47 + i, prefab = (GameObject)Resources.Load("Ragdoll_" + i) });

        WeaponsGUI hud = Fill(Obj("WeaponsGUI").AddComponent<WeaponsGUI>());
        // Every child Fill made for the HUD's references starts inactive.
        foreach (Transform icon in hud.transform) icon.gameObject.SetActive(false);

        Fill(Obj("PlayerListRow").AddComponent<bl_PlayerList>());
        GameObject avatars = Obj("Avatars", null, "Avatars");
        foreach (string player in new[] { "Marco", "Sarah" })
            Obj(player, avatars.transform).AddComponent<Image>().sprite = new Sprite { name = player + " avatar" };

        GameObject freeLook = Obj("FreeLookCameraRig", null, "FreeLookCameraRig");
        GameObject camera = Obj("Camera", freeLook.transform);
        // The free-look camera and its listener start disabled.
        camera.AddComponent<Camera>().enabled = false;
        camera.AddComponent<AudioListener>().enabled = false;
    }
}
