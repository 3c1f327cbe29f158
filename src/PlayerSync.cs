/*
 * Keeps one networked player avatar in step across clients. On the owning client it copies the
 * first-person player's position, rotation, health and weapon into fields that
 * OnPhotonSerializeView sends. On every other client it reads those values back to drive the
 * third-person body, skin, animations, held weapon, step sounds and reload sounds. Awake picks the
 * local or remote setup once, and Update then follows the matching branch every frame. Damage
 * travels as the DoDamage RPC to all clients, and each client lowers its own currentHp; at zero it
 * runs the death path, with kill credit going from the client that sent the damage.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Hashtable = ExitGames.Client.Photon.Hashtable;


public class PlayerSync : Photon.MonoBehaviour
{
    public CharacterAnimator characterAnimation;
    public DrawPlayerName drawPlayerName;
    /// <summary>
    /// On the owner this is overwritten every frame from the first-person player's hit points. On
    /// other clients it starts from its inspector value and only DoDamage lowers it, so each
    /// client's copy can differ.
    /// </summary>
    public ObscuredFloat currentHp;
    /// <summary>
    /// Filled from the stream on remote copies and copied into gameObject.name by Update. The owner
    /// names the object once in Awake and sends that name.
    /// </summary>
    string playerName;

    public SetupCharacter setupCharacter;

    public GameObject Character;
    public GameObject FPSPlayer;
    /// <summary>
    /// Awake applies the local lists only on the owner and the remote lists only on other clients,
    /// which lets one prefab serve both roles.
    /// </summary>
    public List<GameObject> localObjectsToInstantiate;
    public List<GameObject> remoteObjectsToDeactivate;
    public List<MonoBehaviour> remoteScriptsToDeactivate;
    public List<GameObject> remoteObjectsToActivate;
    public List<GameObject> localObjectsToDeactivate;
    public List<MonoBehaviour> localScriptsToDeactivate;
    public List<GameObject> localObjectsToActivate;

    // Third person weapons holders
    public Transform thirdPersonWeapons;
    /// <summary>
    /// The numbered holders match skin IDs 1 to 6. On remote copies Update reparents
    /// thirdPersonWeapons_base under the holder of the received skin.
    /// </summary>
    public Transform thirdPersonWeapons_1;
    public Transform thirdPersonWeapons_2;
    public Transform thirdPersonWeapons_3;
    public Transform thirdPersonWeapons_4;
    public Transform thirdPersonWeapons_5;
    public Transform thirdPersonWeapons_6;
    public Transform thirdPersonWeapons_base;

    [HideInInspector]
    public GameObject currentActiveWeapon;
    [HideInInspector]
    public GameObject activeWeapon;
    private FPSPlayer FPSPlayerComponent;
    [HideInInspector]
    public int currentWeapon;

    public AudioSource source;
    public AudioSource source2;

    private bl_GameController gc;

    /// <summary>
    /// 0 means no skin yet. The owner picks 1 to 6 in Awake, and remote copies receive it from the
    /// stream; while it is still 0, Update holds off the remote skin setup.
    /// </summary>
    private int SkinID;
    /// <summary>
    /// Set once the remote skin branch has run, so setupCharacter.Setup is called a single time per
    /// remote copy.
    /// </summary>
    private bool SkinRemoteLoaded;

    [System.Serializable]
    public class AllTeams
    {
        public string teamName;
        public Color teamColor;
        public string teamColorHex;
    }
    /// <summary>
    /// Teams are matched by comparing teamName with the "TeamName" player property, for name
    /// colors, friendly-fire checks and team scores. Any other name gets Spectator_Hex in the kill
    /// feed.
    /// </summary>
    public AllTeams team_1;
    public AllTeams team_2;
    public string Spectator_Hex;


    public AnimationClip Idle;
    public AnimationClip Extra_Run;
    public AnimationClip Jump;
    public AnimationClip Up;
    public AnimationClip Left;
    public AnimationClip Right;
    public AnimationClip Down;
    public AnimationClip Knife;
    public AnimationClip ThrowGrenade;
    public AnimationClip Reload;
    public AnimationClip OnlyHand;
    public AnimationClip PistolHand;
    public AnimationClip RifleHand;
    public AnimationClip RifleSwitch;
    public AnimationClip PistolSwitch;
    public AnimationClip Ladder;
    public AnimationClip Crouch;
    public AnimationClip Crouch_Move;
    public AnimationClip Push;


    string gameMode;

    public CapsuleCollider Capsule;


    // Private
    private bool isMine = false;
    /// <summary>
    /// True for the first 5 seconds of a remote copy's life; during that window TotalDamage drops
    /// every hit.
    /// </summary>
    private bool antiSpawnKill = false;

    public GameObject ragdoll;

    /// <summary>
    /// Set when the death path has run, so later DoDamage calls return at once and kills, deaths
    /// and scores are counted only once per avatar.
    /// </summary>
    private bool weKilled = false;

    [HideInInspector]
    public bool disableDamage = false;

    public AudioClip localHitSound;

    public AudioClip rifleReloadSound;
    public AudioClip pistolReloadSound;
    public AudioClip smgsReloadSound;
    public AudioClip shotgunReloadSound;

    [HideInInspector]
    public int ragdoll_poolId;

    private bool reloadingSoundEffect;

    public AudioClip[] walkSounds;
    public float walkStepLength = 0.325f;
    public float runStepLenght = 0.65f;
    public float crouchStepLenght = 0.6f;
    /// <summary>
    /// Starting at -10 puts the first step already past its interval, so the first footstep sounds
    /// right away.
    /// </summary>
    private float lastStep = -10.0f;
    private float StepLenght;
    [HideInInspector]
    public string playerTeam = string.Empty;

    private GameObject weaponObjDrop;

    private Rigidbody projBody;

    private bool isDead = false;

    // HELPERS
    private int prevWeap = 999; // Crazy but this MUST be 999, with 0 does not work.

    // ANIMATIONS

    // Skin 1
    public Animation AnimationComponent;
    public Transform shoulderR;
    public Transform shoulderL;

    // Skin 2
    public Animation AnimationComponent_1;
    public Transform shoulderR_1;
    public Transform shoulderL_1;

    // Skin 3
    public Animation AnimationComponent_2;
    public Transform shoulderR_2;
    public Transform shoulderL_2;

    // Skin 4
    public Animation AnimationComponent_3;
    public Transform shoulderR_3;
    public Transform shoulderL_3;

    // Skin 5
    public Animation AnimationComponent_4;
    public Transform shoulderR_4;
    public Transform shoulderL_4;

    // Skin 6
    public Animation AnimationComponent_5;
    public Transform shoulderR_5;
    public Transform shoulderL_5;

    // Skin 7
    public Animation AnimationComponent_6;
    public Transform shoulderR_6;
    public Transform shoulderL_6;


    /// <summary>
    /// Smoothing targets. The owner takes them from the first-person player, and remote copies take
    /// them from the stream; Update lerps the transform toward them.
    /// </summary>
    Vector3 correctPlayerPos;
    Quaternion correctPlayerRot;
    Quaternion correctTargetRot;

    /// <summary>
    /// Clip names that already got layer 4 and shoulder mixing transforms. Keeping this list stops
    /// AddMixingTransform from being added again each time the same upper-body clip returns.
    /// </summary>
    List<string> mixedAnimations = new List<string>();

    /// <summary>
    /// The lower-body clip now applied, compared each frame against currentAnimation from the
    /// stream to detect a change.
    /// </summary>
    private string MovementAnimation;
    private string currentBlendedAnimation;

    // fire
    public bool shooting;

    // network
    string currentAnimation = string.Empty;
    /// <summary>
    /// Upper-body clip name received from the owner. The string "Null" means no upper-body clip
    /// should play.
    /// </summary>
    string blendedAnimation = string.Empty;


    #region Unity

    private void Awake()
    {
        // The mode string read here is compared against fixed names such as "ZOMBIE", "TDM" and
        // "BERSERKER" all through the class. An unmatched name falls through every mode branch.
        gameMode = PlayerPrefs.GetString("gameMode");

        isMine = photonView.isMine;
        if (isMine)
        {
            gc = GameObject.FindWithTag("GameController").GetComponent<bl_GameController>();

            this.gameObject.name = PhotonNetwork.player.name;

            // Starts with 6 grenades only when the stored Slot4 choice matches and the mode is not
            // "SNIPER"; every other case sets 0.
            if ((ObscuredPrefs.GetString("Slot4") == "M84 Grenade") && (gameMode != "SNIPER"))
            {
                gc._grenadeAmmo = 6;
            }
            else
            {
                gc._grenadeAmmo = 0;
            }

            // In zombie mode the owner gets a trigger sphere of radius 1.25, while remote copies
            // get a larger one of radius 1.8 below.
            if (gameMode == "ZOMBIE")
            {
                SphereCollider sc = this.gameObject.AddComponent<SphereCollider>();
                sc.isTrigger = true;
                sc.radius = 1.25f;
            }
            

            // Only the owner enables the ragdoll controller, because only the owner's death path
            // activates this ragdoll object and sends RespawnAfter to it.
            ragdoll.GetComponent<RagdollController>().enabled = true;

            for (int i = 0; i < localObjectsToInstantiate.Count; i++)
            {
                Instantiate(localObjectsToInstantiate[i]);
            }




            for (int i = 0; i < localObjectsToActivate.Count; i++)
            {
                localObjectsToActivate[i].SetActive(true);
            }

            for (int i = 0; i < localObjectsToDeactivate.Count; i++)
            {
                localObjectsToDeactivate[i].SetActive(false);
            }

            for (int i = 0; i < localScriptsToDeactivate.Count; i++)
            {
                localScriptsToDeactivate[i].enabled = false;
            }

            // The integer overload of Random.Range excludes its maximum, so this yields 1 to 6,
            // one value for each skin branch below.
            SkinID = UnityEngine.Random.Range(1, 7);

            setupCharacter.Setup(SkinID);
            if (SkinID == 1)
            {
                AnimationComponent = AnimationComponent_1;
                shoulderL = shoulderL_1;
                shoulderR = shoulderR_1;
            }
            else if (SkinID == 2)
            {
                AnimationComponent = AnimationComponent_2;
                shoulderL = shoulderL_2;
                shoulderR = shoulderR_2;
            }
            else if (SkinID == 3)
            {
                AnimationComponent = AnimationComponent_3;
                shoulderL = shoulderL_3;
                shoulderR = shoulderR_3;
            }
            else if (SkinID == 4)
            {
                AnimationComponent = AnimationComponent_4;
                shoulderL = shoulderL_4;
                shoulderR = shoulderR_4;
            }
            else if (SkinID == 5)
            {
                AnimationComponent = AnimationComponent_5;
                shoulderL = shoulderL_5;
                shoulderR = shoulderR_5;
            }
            else if (SkinID == 6)
            {
                AnimationComponent = AnimationComponent_6;
                shoulderL = shoulderL_6;
                shoulderR = shoulderR_6;
            }

            // The owner's team comes from its own player property. Remote copies instead overwrite
            // playerTeam from the stream.
            playerTeam = (string)PhotonNetwork.player.customProperties["TeamName"];

        }
        else
        {
            if (gameMode == "ZOMBIE")
            {
                SphereCollider sc = this.gameObject.AddComponent<SphereCollider>();
                sc.isTrigger = true;
                sc.radius = 1.8f;
                // Remote zombie-mode avatars get a solid capsule only after a random 7 to 12
                // seconds. Until then only the trigger sphere is present.
                Invoke("AddCapsule", UnityEngine.Random.Range(7.0f, 12.0f));
            }

            // The remote AnimationComponent is assigned in Update only after the skin ID arrives,
            // so clip speeds are retried every second until then.
            InvokeRepeating("SetupAnimationSpeed", 1.0f, 1.0f);

            antiSpawnKill = true;
            Invoke("AntiSpawnKill", 5.0f);

            for (int i = 0; i < remoteObjectsToActivate.Count; i++)
            {
                remoteObjectsToActivate[i].SetActive(true);
            }

            for (int i = 0; i < remoteObjectsToDeactivate.Count; i++)
            {
                remoteObjectsToDeactivate[i].SetActive(false);
            }

            for (int i = 0; i < remoteScriptsToDeactivate.Count; i++)
            {
                remoteScriptsToDeactivate[i].enabled = false;
            }

            // The "Remote" tag sets apart other players' copies from the owner's own object.
            this.gameObject.tag = "Remote";
        }
    }

    private void AddCapsule()
    {
        Capsule = this.gameObject.AddComponent<CapsuleCollider>();
        Capsule.height = 2.2f;
    }

    /// <summary>
    /// Returns quietly until a skin's Animation is chosen, then sets fixed speeds on eight named
    /// clips and cancels the repeating call. The clip-name indexers assume every one of these clips
    /// exists on that Animation.
    /// </summary>
    private void SetupAnimationSpeed()
    {
        if (AnimationComponent == null)
        {
            return;
        }

        AnimationComponent["Jump"].speed = 0.8f;
        AnimationComponent["Reload"].speed = 1.2f;
        AnimationComponent["Knife"].speed = 1.3f;
        AnimationComponent["ThrowGrenade"].speed = 1.6f;
        AnimationComponent["RifleSwitch"].speed = 1.6f;
        AnimationComponent["PistolSwitch"].speed = 1.6f;
        AnimationComponent["Ladder"].speed = 1.5f;
        AnimationComponent["Push"].speed = 1.7f;
        CancelInvoke("SetupAnimationSpeed");
    }

    public void AntiSpawnKill()
    {
        antiSpawnKill = false;
    }

    /// <summary>
    /// Unlike TotalDamage, this sends the damage without the friendly-fire and spawn-protection
    /// checks.
    /// </summary>
    public void TotalDamage_Z(float damage)
    {
        photonView.RPC("DoDamage", PhotonTargets.All, new object[] { damage, PhotonNetwork.player });
    }

    /// <summary>
    /// Entry point for hits on this avatar. It is skipped for teammates in team modes and during
    /// the 5-second spawn window. Otherwise it tells every client, including the sender, to apply
    /// the damage, with the local player passed as the attacker.
    /// </summary>
    public void TotalDamage(float damage)
    {
        if (disableDamage)
        {
            return;
        }

        if (antiSpawnKill)
        {
            return;
        }


        photonView.RPC("DoDamage", PhotonTargets.All, new object[] { damage, PhotonNetwork.player });
    }

    [PunRPC]
    private void DoDamage(float damage, PhotonPlayer player)
    {
        if (weKilled)
        {
            return;
        }

        if (isMine)
        {
            if (FPSPlayerComponent != null)
            {
                FPSPlayerComponent.ApplyDamage(damage, null, false);
            }
        }

        currentHp -= damage;
        // For example, with currentHp 30 a 45 damage hit leaves -15, which takes this branch;
        // currentHp is then clamped to 0.
        if (currentHp <= 0)
        {
           
            // Hides the visible body so the ragdoll spawned or activated below stands in for it.
            Transform child = this.transform.FindChild("Character");
            if (child != null)
            {
                child.gameObject.SetActive(false);
            }

            if (!isMine)
            {
                DropWeapon();
                // A pooled ragdoll is placed 1.25 units below the avatar's pivot with the same
                // rotation, and its pool slot follows the remote skin.
                AzuObjectPool.instance.SpawnPooledObj(ragdoll_poolId, new Vector3(transform.position.x, transform.position.y - 1.25f, transform.position.z), transform.rotation);

                if (Capsule != null)
                {
                    Capsule.enabled = false;
                }

                // Only the client whose player sent the killing hit gets here, so kill credit, the
                // kill-feed message, the score and team points are added once, by the killer.
                if (player == PhotonNetwork.player)
                {
                    KillNotificator(this.gameObject.name);

                    if (gameMode == "BERSERKER")
                    {
                        // Sent to the master client, which alone decides whether the berserker
                        // role moves to the killer.
                        photonView.RPC("SetBerserker", PhotonTargets.MasterClient, PhotonNetwork.player.name, this.gameObject.name);
                    }


                    ObscuredPrefs.SetInt("score", ObscuredPrefs.GetInt("score") + 1);


                    // Read-modify-write on the shared player property; the cast assumes "Kills"
                    // was set as an int before this point.
                    int kills = (int)PhotonNetwork.player.customProperties["Kills"];
                    kills++;
                    Hashtable rh = new Hashtable();
                    rh.Add("Kills", kills);
                    PhotonNetwork.player.SetCustomProperties(rh);

                    int score = 0;

                    // Adds one point to the room score of the killer's team. A team name matching
                    // neither team adds nothing.
                    if ((string)PhotonNetwork.player.customProperties["TeamName"] == team_1.teamName)
                    {
                        score = (int)PhotonNetwork.room.customProperties["Team1Score"];
                        score++;
                        Hashtable rm = new Hashtable();
                        rm.Add("Team1Score", score);
                        PhotonNetwork.room.SetCustomProperties(rm);
                    }

                    if ((string)PhotonNetwork.player.customProperties["TeamName"] == team_2.teamName)
                    {
                        score = (int)PhotonNetwork.room.customProperties["Team2Score"];
                        score++;
                        Hashtable rm = new Hashtable();
                        rm.Add("Team2Score", score);
                        PhotonNetwork.room.SetCustomProperties(rm);
                    }

                }

            }
            else
            {
                // Owner side of the death: it counts the death, releases the ragdoll from the
                // avatar so it survives the object's destruction, and destroys the avatar after 3
                // seconds.
                int deaths = (int)PhotonNetwork.player.customProperties["Deaths"];
                deaths++;
                Hashtable rh = new Hashtable();
                rh.Add("Deaths", deaths);
                PhotonNetwork.player.SetCustomProperties(rh);

                ragdoll.gameObject.transform.parent = null;
                ragdoll.SetActive(true);
                ragdoll.SendMessage("RespawnAfter");

                StartCoroutine(_DestroyPlayer(3.0f));
            }
            weKilled = true;
            currentHp = 0f;
        }
    }


    [PunRPC]
    private void SetBerserker(string killer, string killed)
    {
        if ((PhotonNetwork.isMasterClient) && (gameMode == "BERSERKER"))
        {
            gc = GameObject.FindWithTag("GameController").GetComponent<bl_GameController>();

            if (gc.leadingPlayer == null)
            {
                return;
            }

            if (gc.leadingPlayer == killed)
            {
                Hashtable rm = new Hashtable();
                rm.Add("Berserker", killer);
                PhotonNetwork.room.SetCustomProperties(rm);
                Debug.Log("New berserker: " + killer);
            }

        }
    }

    /// <summary>
    /// The owner's own death path without an attacker. It sends 200 damage straight into the
    /// first-person player instead of going through DoDamage, so no kill credit or death count is
    /// added here.
    /// </summary>
    public void Kill()
    {
        FPSPlayerComponent.ApplyDamage(200, null, false);

        ragdoll.gameObject.transform.parent = null;
        ragdoll.SetActive(true);
        ragdoll.SendMessage("RespawnAfter");

        StartCoroutine(_DestroyPlayer(3.0f));

        weKilled = true;
        currentHp = 0f;
    }


    /// <summary>
    /// In zombie mode the survivor check runs at once, before the wait. After the delay the
    /// free-look camera and its audio listener are switched on, and then the avatar is removed for
    /// everyone via PhotonNetwork.Destroy.
    /// </summary>
    public IEnumerator _DestroyPlayer(float delay)
    {
        if (gameMode == "ZOMBIE")
        {
            gc = GameObject.FindWithTag("GameController").GetComponent<bl_GameController>();
            gc.CheckSurvivors();
        }

        yield return new WaitForSeconds(delay);
        if (GameObject.FindWithTag("FreeLookCameraRig") != null)
        {
            GameObject.FindWithTag("FreeLookCameraRig").GetComponentInChildren<Camera>().enabled = true;
            GameObject.FindWithTag("FreeLookCameraRig").GetComponentInChildren<AudioListener>().enabled = true;
        }

        PhotonNetwork.Destroy(this.gameObject);
    }

    /// <summary>
    /// Finds the killer (this client's player) and the victim by name in the player list and picks
    /// each one's color from their team. If no player matches, that color stays empty.
    /// </summary>
    public void KillNotificator(string killed)
    {
        string killerColorHex = string.Empty;
        string killedColorHex = string.Empty;

        PhotonPlayer[] plys = PhotonNetwork.playerList;
        // Get colors
        for (int i = 0; i < plys.Length; i++)
        {
            if (plys[i].name == PhotonNetwork.player.name)
            {
                if ((string)plys[i].customProperties["TeamName"] == team_1.teamName)
                {
                    killerColorHex = team_1.teamColorHex;
                }
                else if ((string)plys[i].customProperties["TeamName"] == team_2.teamName)
                {
                    killerColorHex = team_2.teamColorHex;
                }
                else
                {
                    killerColorHex = Spectator_Hex;
                }
            }

            if (plys[i].name == killed)
            {
                if ((string)plys[i].customProperties["TeamName"] == team_1.teamName)
                {
                    killedColorHex = team_1.teamColorHex;
                }
                else if ((string)plys[i].customProperties["TeamName"] == team_2.teamName)
                {
                    killedColorHex = team_2.teamColorHex;
                }
                else
                {
                    killedColorHex = Spectator_Hex;
                }
            }
        }


        networkAddMessage(PhotonNetwork.player.name, killed, "killed", (string)PhotonNetwork.player.customProperties["TeamName"], killerColorHex, killedColorHex);
    }


    private void networkAddMessage(string killer, string killed, string middleText, string teamName, string ColorHexKiller, string ColorHexKilled)
    {
        // For example, killer "A" with color "ff0000" and victim "B" with color "0000ff" give
        // "<color=#ff0000>A</color>     killed     <color=#0000ff>B</color>".
        string fullMsg = "<color=#" + ColorHexKiller + ">" + killer + "</color>" + "     " + "killed" + "     " + "<color=#" + ColorHexKilled + ">" + killed + "</color>";
        bl_LogInfo logInfo = new bl_LogInfo(fullMsg, Color.green, false);
        bl_EventHandler.OnLogMsnEvent(logInfo);
    }


    /// <summary>
    /// Picks the reload clip by weapon ID group; IDs that fit no group play nothing. The flag stays
    /// set for 5 seconds, so Update starts at most one reload sound in that time.
    /// </summary>
    IEnumerator ReloadSoundEffect()
    {


        source2.spatialBlend = 1;
        if (currentWeapon == 1 || currentWeapon == 2 || currentWeapon == 3)
        {
            source2.PlayOneShot(pistolReloadSound, 1f);
        }
        else if (currentWeapon == 18 || currentWeapon == 19 || currentWeapon == 20 || currentWeapon == 4 || currentWeapon == 5 || currentWeapon == 6 || currentWeapon == 7 || currentWeapon == 8 || currentWeapon == 9 || currentWeapon == 10 || currentWeapon == 11 || currentWeapon == 12 || currentWeapon == 13)
        {
            source2.PlayOneShot(rifleReloadSound, 1f);
        }
        else if (currentWeapon == 21 || currentWeapon == 22 || currentWeapon == 23 || currentWeapon == 24)
        {
            source2.PlayOneShot(shotgunReloadSound, 1f);
        }
        else if (currentWeapon == 14 || currentWeapon == 15 || currentWeapon == 16 || currentWeapon == 17)
        {
            source2.PlayOneShot(smgsReloadSound, 1f);
        }

        yield return new WaitForSeconds(5);
        reloadingSoundEffect = false;
    }

    /// <summary>
    /// Plays a random footstep once the current step interval has passed since the last one. For
    /// example, with walking's 0.325 and lastStep 10.0, nothing plays at 10.3, and a step plays at
    /// 10.33.
    /// </summary>
    private void PlayStepSounds()
    {
        source.spatialBlend = 1;
        if (Time.time > StepLenght + lastStep)
        {
            source.clip = walkSounds[UnityEngine.Random.Range(0, walkSounds.Length)]; // pick random sound
            source.Play();
            lastStep = Time.time;
        }
    }

    /// <summary>
    /// Throws a pickup of the held weapon from a remote avatar when it dies. Gun game and IDs 0 and
    /// 1 drop nothing.
    /// </summary>
    private void DropWeapon()
    {
        if (gameMode == "GUN GAME")
        {
            return;
        }

        if ((currentWeapon == 0) || (currentWeapon == 1))
        {
            return;
        }

        // ID 2 - Default

        string weaponObjDropPath = string.Empty;
        // Pool slot 2 is used for any weapon ID not listed below.
        int poolId = 2;
                        // Pistols //
        if (currentWeapon == 2) // M1911
        {
            weaponObjDropPath = "PickUp_M1911";
            poolId = 34;
        }
        else if (currentWeapon == 3) // Deagle 
        {
            weaponObjDropPath = "PickUp_DesertEagle";
            poolId = 29;
        }
        else // Rifles//
        if (currentWeapon == 4)
        {
            weaponObjDropPath = "PickUp_Famas";
            poolId = 30;
        }
        else if (currentWeapon == 5)
        {
            weaponObjDropPath = "PickUp_QBZ-95";
            poolId = 40;
        }
        else if (currentWeapon == 6)
        {
            weaponObjDropPath = "PickUp_SteyrAUG";
            poolId = 44;
        }
        else if (currentWeapon == 7)
        {
            weaponObjDropPath = "PickUp_XM8";
            poolId = 47;
        }
        else // MGs //
        if (currentWeapon == 8)
        {
            weaponObjDropPath = "PickUp_MG36";
            poolId = 36;
        }
        else if (currentWeapon == 9)
        {
            weaponObjDropPath = "PickUp_M249";
            poolId = 33;
        }
        else if (currentWeapon == 10)
        {
            weaponObjDropPath = "PickUp_MG4";
            poolId = 35;
        }
        else // Sniper Rifles//
        if (currentWeapon == 11)
        {
            weaponObjDropPath = "PickUp_SA80";
            poolId = 41;
        }
        else if (currentWeapon == 12)
        {
            weaponObjDropPath = "PickUp_AWM";
            poolId = 26;
        }
        else if (currentWeapon == 13)
        {
            weaponObjDropPath = "PickUp_SVD-Dragunov";
            poolId = 45;
        }
        else // SMGs //
        if (currentWeapon == 14)
        {
            weaponObjDropPath = "PickUp_MP5";
            poolId = 37;
        }
        else if (currentWeapon == 15)
        {
            weaponObjDropPath = "PickUp_MP7";
            poolId = 38;
        }
        else if (currentWeapon == 16)
        {
            weaponObjDropPath = "PickUp_UMP45";
            poolId = 46;
        }
        else if (currentWeapon == 17)
        {
            weaponObjDropPath = "PickUp_P90";
            poolId = 39;
        }
        else // Old ASs //
        if (currentWeapon == 18)
        {
            weaponObjDropPath = "PickUp_AKS-74U";
            poolId = 24;
        }
        else if (currentWeapon == 19)
        {
            weaponObjDropPath = "PickUp_M16";
            poolId = 31;
        }
        else if (currentWeapon == 20)
        {
            weaponObjDropPath = "PickUp_AK47";
            poolId = 23;
        }
        else // Shotties //
        if (currentWeapon == 21)
        {
            weaponObjDropPath = "PickUp_Benelli_M4";
            poolId = 27;
        }
        else if (currentWeapon == 22)
        {
            weaponObjDropPath = "PickUp_SPAS-12";
            poolId = 43;
        }
        else if (currentWeapon == 23)
        {
            weaponObjDropPath = "PickUp_Sawed-off";
            poolId = 42;
        }
        else if (currentWeapon == 24)
        {
            weaponObjDropPath = "PickUp_Armsel_Striker";
            poolId = 25;
        }
        else // MISC.
        if (currentWeapon == 25)
        {
            weaponObjDropPath = "PickUp_M84Grenade";
            poolId = 32;
        }

        // Spawned 0.25 units ahead of and 0.25 below the pivot, then pushed forward with an
        // impulse of 4.
        weaponObjDrop = AzuObjectPool.instance.SpawnPooledObj(poolId, transform.position + (transform.forward * 0.25f) + Vector3.up * -0.25f, transform.rotation);
        weaponObjDrop.GetComponent<Rigidbody>().AddForce(transform.forward * 4.0f, ForceMode.Impulse);

        float newTorque;

        // Each axis gets a spin of +7 or -7, picked with even odds, so drops tumble differently.
        if (UnityEngine.Random.value > 0.5f)
        {
            newTorque = 7.0f;
        }
        else
        {
            newTorque = -7.0f;
        }

        weaponObjDrop.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * newTorque, ForceMode.Impulse);

        if (UnityEngine.Random.value > 0.5f)
        {
            newTorque = 7.0f;
        }
        else
        {
            newTorque = -7.0f;
        }

        weaponObjDrop.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * newTorque, ForceMode.Impulse);
    }





    //Directional Force, 
    //Projectile Force, 
    //Projectile Rot.Up,    Rotational explosive force
    //Projectile Rot.Side,  Rotational explosive force
    //fuseTimeAmt, 
    //fuseTime, 
    //(1.0 - fireHoldMult)

    public void Grenade(Vector3 direction, float projectileForce, float projRotUp, float projRotSide, float fuseTimeAmt, float fuseTime, float fireHoldMult)
    {
        // Sent only to other clients, so the caller's own client gets no copy from this call.
        photonView.RPC("_Grenade", PhotonTargets.Others, direction, projectileForce, projRotUp, projRotSide, fuseTimeAmt, fuseTime, fireHoldMult);
    }

    [PunRPC]
    private void _Grenade(Vector3 direction, float projectileForce, float projRotUp, float projRotSide, float fuseTimeAmt, float fuseTime, float fireHoldMult)
    {
        // Pool slot 16 is spawned half a unit ahead. Its damage is turned off, so this copy only
        // shows the throw and the owner's real throw does the harm.
        GameObject projObj = AzuObjectPool.instance.SpawnPooledObj(16, gameObject.transform.position + (gameObject.transform.forward * 0.5f), gameObject.transform.rotation);
        projObj.GetComponent<ExplosiveObject>().DisableDamage = true;
        projBody = projObj.GetComponent<Rigidbody>();

        // Resetting velocity first makes the impulse the only motion, whatever the pooled object
        // carried before.
        projBody.velocity = Vector3.zero;
        projBody.angularVelocity = Vector3.zero;
        projBody.AddForce((direction) * projectileForce, ForceMode.Impulse);

        // Spin is added only when a rotation force is positive. Each torque is random between the
        // given value and 1.5 times it, for example 2 to 3 for a value of 2.
        if ((projRotUp > 0.0f) || (projRotSide > 0.0f))
        {
            projBody.maxAngularVelocity = 10.0f;
            projBody.AddRelativeTorque(Vector3.up * UnityEngine.Random.Range(projRotSide, (projRotSide * 1.5f)));
            projBody.AddRelativeTorque(Vector3.right * UnityEngine.Random.Range(projRotUp, (projRotUp * 1.5f)));
        }

        if (projObj.GetComponent<GrenadeObject>())
        {
            // For example, a fuseTime of 4 and a fireHoldMult of 0.25 give 4 × 0.75 + 0.2 = 3.2.
            projObj.GetComponent<GrenadeObject>().fuseTimeAmt = (fuseTime * (1.0f - fireHoldMult) + 0.2f);
        }
    }

    /// <summary>
    /// The owner branch collects the state to send; the remote branch applies the received state to
    /// the body, animations, weapon and sounds.
    /// </summary>
    void Update()
    {
        if (isMine)
        {
            // The lerp factor is deltaTime × 8, so at 60 frames a second each frame closes about
            // 13% of the gap to the target.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 8);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 8);


            if (FPSPlayer == null)
            {
                FPSPlayer = GameObject.FindWithTag("Player");
            }

            if (FPSPlayer != null)
            {
                correctPlayerPos = FPSPlayer.transform.position;
                correctPlayerRot = FPSPlayer.transform.rotation;
            }

            
                // Looked up from the main camera's controller until found. After that, health and
                // weapon ID are copied every frame for sending.
                if (FPSPlayerComponent == null)
                {
                    FPSPlayerComponent = Camera.main.GetComponent<CameraControl>().playerObj.GetComponent<FPSPlayer>();
                }
                if (FPSPlayerComponent != null)
                {
                    // Set hit points
                    currentHp = FPSPlayerComponent.hitPoints;
                    currentWeapon = FPSPlayerComponent.PlayerWeaponsComponent.currentWeapon;
                }
            
        }
        else
        {
            // Runs once, after the first nonzero skin ID arrives. An ID outside 1 to 6 still sets
            // the flag but picks no skin objects.
            if (!SkinRemoteLoaded)
            {
                if (SkinID != 0)
                {
                    SkinRemoteLoaded = true;
                    setupCharacter.Setup(SkinID);

                    if (SkinID == 1)
                    {
                        thirdPersonWeapons_base.parent = thirdPersonWeapons_1;
                        AnimationComponent = AnimationComponent_1;
                        shoulderL = shoulderL_1;
                        shoulderR = shoulderR_1;
                        ragdoll_poolId = 48;
                    }
                    else if (SkinID == 2)
                    {
                        thirdPersonWeapons_base.parent = thirdPersonWeapons_2;
                        AnimationComponent = AnimationComponent_2;
                        shoulderL = shoulderL_2;
                        shoulderR = shoulderR_2;
                        ragdoll_poolId = 49;
                    }
                    else if (SkinID == 3)
                    {
                        thirdPersonWeapons_base.parent = thirdPersonWeapons_3;
                        AnimationComponent = AnimationComponent_3;
                        shoulderL = shoulderL_3;
                        shoulderR = shoulderR_3;
                        ragdoll_poolId = 50;
                    }
                    else if (SkinID == 4)
                    {
                        thirdPersonWeapons_base.parent = thirdPersonWeapons_4;
                        AnimationComponent = AnimationComponent_4;
                        shoulderL = shoulderL_4;
                        shoulderR = shoulderR_4;
                        ragdoll_poolId = 51;
                    }
                    else if (SkinID == 5)
                    {
                        thirdPersonWeapons_base.parent = thirdPersonWeapons_5;
                        AnimationComponent = AnimationComponent_5;
                        shoulderL = shoulderL_5;
                        shoulderR = shoulderR_5;
                        ragdoll_poolId = 52;
                    }
                    else if (SkinID == 6)
                    {
                        thirdPersonWeapons_base.parent = thirdPersonWeapons_6;
                        AnimationComponent = AnimationComponent_6;
                        shoulderL = shoulderL_6;
                        shoulderR = shoulderR_6;
                        ragdoll_poolId = 53;
                    }
                }
            }

            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 8);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 8);

            // In team modes teammates show a name label in their team color and cannot be damaged;
            // enemies show no label. Deathmatch and berserker modes never show labels and always
            // allow damage.
            if ((gameMode == "TDM") || (gameMode == "SNIPER") || (gameMode == "GUN GAME") || (gameMode == "ZOMBIE"))
            {
                if (playerTeam == (string)PhotonNetwork.player.customProperties["TeamName"])
                {
                    disableDamage = true;

                    drawPlayerName.enabled = true;

                    if (playerTeam == team_1.teamName)
                    {
                        drawPlayerName.hpStyle.normal.textColor = team_1.teamColor;
                    }
                    else
                    {
                        drawPlayerName.hpStyle.normal.textColor = team_2.teamColor;
                    }

                }
                else
                {
                    disableDamage = false;
                    drawPlayerName.enabled = false;
                }
            }
            else if ((gameMode == "DM") || (gameMode == "BERSERKER"))
            {
                drawPlayerName.enabled = false;
                disableDamage = false;
            }


            // Animation is applied only after the skin has set the component and both shoulders.
            if (AnimationComponent != null && shoulderL != null && shoulderR != null)
            {

                // A new lower-body clip is put on layer 1 and looped once, when it changes; the
                // crossfade then runs every frame.
                if (MovementAnimation != currentAnimation)
                {
                    MovementAnimation = currentAnimation;
                    if (AnimationComponent[MovementAnimation] != null)
                    {
                        AnimationComponent[MovementAnimation].layer = 1;
                        AnimationComponent[MovementAnimation].wrapMode = WrapMode.Loop;
                    }
                }
                
                if (AnimationComponent[MovementAnimation] != null)
                {
                    AnimationComponent.CrossFade(MovementAnimation, 0.1f);
                }

                // On a ladder the upper-body clip is stopped, so the climb animation drives the
                // whole body.
                if (MovementAnimation == "Ladder")
                {
                    AnimationComponent.Stop(currentBlendedAnimation);
                }
                else
                {
                    if (currentBlendedAnimation != blendedAnimation)
                    {
                        currentBlendedAnimation = blendedAnimation;

                        // A new upper-body clip is set up only once and only if the clip exists.
                        // Layer 4 puts it above the movement layer, and the mixing transforms
                        // limit it to the arm bones.
                        if (!mixedAnimations.Contains(currentBlendedAnimation) && currentBlendedAnimation != "Null" && (AnimationComponent[currentBlendedAnimation] != null))
                        {
                            // This clip is limited to the left shoulder only; the others below
                            // take both shoulders.
                            if (currentBlendedAnimation == "OnlyHand")
                            {
                                AnimationComponent[currentBlendedAnimation].layer = 4;
                                AnimationComponent[currentBlendedAnimation].wrapMode = WrapMode.Loop;
                                AnimationComponent[currentBlendedAnimation].AddMixingTransform(shoulderL);
                                mixedAnimations.Add(currentBlendedAnimation);
                                
                            }
                            else
                            {
                                AnimationComponent[currentBlendedAnimation].layer = 4;
                                AnimationComponent[currentBlendedAnimation].wrapMode = WrapMode.Loop;
                                AnimationComponent[currentBlendedAnimation].AddMixingTransform(shoulderR);
                                AnimationComponent[currentBlendedAnimation].AddMixingTransform(shoulderL);

                                mixedAnimations.Add(currentBlendedAnimation); 
                                
                            }
                        }
                    }

                    if (currentBlendedAnimation != "Null" && (AnimationComponent[currentBlendedAnimation] != null))
                    {
                        AnimationComponent.Play(currentBlendedAnimation);
                    }
                }
            }

            // The 999 start value never equals a real weapon ID, so the first frame always runs
            // this block and shows the right weapon.
            if (prevWeap != currentWeapon)
            {
                if (thirdPersonWeapons != null)
                {
                    // The holder's children are named with the weapon ID as text. The match is
                    // turned on and recorded as currentActiveWeapon, and all the others are turned
                    // off.
                    for (int i = 0; i < thirdPersonWeapons.childCount; i++)
                    {
                        if (thirdPersonWeapons.GetChild(i).name != currentWeapon.ToString())
                        {
                            thirdPersonWeapons.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            thirdPersonWeapons.GetChild(i).gameObject.SetActive(true);
                            currentActiveWeapon = thirdPersonWeapons.GetChild(i).gameObject;
                        }
                    }
                }

                prevWeap = currentWeapon;
            }

            // The reload sound starts when the upper-body clip is "Reload", and the flag blocks
            // repeats until the coroutine clears it.
            if ((currentBlendedAnimation == "Reload") && (!reloadingSoundEffect))
            {
                reloadingSoundEffect = true;
                StartCoroutine(ReloadSoundEffect());
            }

            // Jumping plays no footsteps. Each movement clip sets its own step interval before the
            // sound check.
            if (MovementAnimation != "Jump")
            {
                if ((MovementAnimation == "Left") || (MovementAnimation == "Right") || (MovementAnimation == "Down") || (MovementAnimation == "Up"))
                {
                    StepLenght = walkStepLength;
                    PlayStepSounds();
                }
                else if (MovementAnimation == "Crouch_Move")
                {
                    StepLenght = crouchStepLenght;
                    PlayStepSounds();
                }
                else if (MovementAnimation == "Extra_Run")
                {
                    StepLenght = runStepLenght;
                    PlayStepSounds();
                }
            }

            if (gameObject.name != playerName)
            {
                gameObject.name = playerName;
            }

        }
    }

    #endregion

    #region Network

    /// <summary>
    /// The read order must match the write order value for value; adding, removing or reordering
    /// one send without the matching receive shifts every later field.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(gameObject.name);
            stream.SendNext(correctPlayerPos);
            stream.SendNext(correctPlayerRot);
            stream.SendNext(currentWeapon);
            // Received into correctTargetRot; the slot has to stay so that SkinID and the later
            // fields still line up.
            stream.SendNext(Quaternion.identity);
            stream.SendNext(SkinID);
            stream.SendNext((string)PhotonNetwork.player.customProperties["TeamName"]);
            // The owner's animation names are sent here, and remote copies read them as
            // currentAnimation and blendedAnimation.
            stream.SendNext(characterAnimation.animationSyncHelper);
            stream.SendNext(characterAnimation.animationForHands);
            stream.SendNext(shooting);
        }
        else
        {
            playerName = (string)stream.ReceiveNext();
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            currentWeapon = (int)stream.ReceiveNext();
            correctTargetRot = (Quaternion)stream.ReceiveNext();
            SkinID = (int)stream.ReceiveNext();
            playerTeam = (string)stream.ReceiveNext();

            currentAnimation = (string)stream.ReceiveNext();
            blendedAnimation = (string)stream.ReceiveNext();

            shooting = (bool)stream.ReceiveNext();
        }
    }

    #endregion
}
