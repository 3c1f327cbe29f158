/*
 * Shows the icon of the currently held weapon. A quarter-second timer reads the weapon name from
 * PlayerPrefs, hides every icon and turns on the one matching that name. The name comes from
 * PlayerPrefs rather than from a component reference, so whatever code writes the currentWeapon
 * key drives this display.
 */
using UnityEngine;

public class WeaponsGUI : MonoBehaviour
{
    /// <summary>
    /// Cached only for the duration of one WeaponsUI call; it is reread on every tick.
    /// </summary>
    string currentWeapon;
    public GameObject Punch_Icon;
    public GameObject Axe_Icon;
    public GameObject Machete_Icon;
    public GameObject Hammer_Icon;
    public GameObject M16_Icon;
    public GameObject AK47_Icon;
    public GameObject Famas_Icon;
    public GameObject Aek971_Icon;
    public GameObject Grenadelauncher_Icon;
    public GameObject RPG_Icon;
    public GameObject M202_Icon;
    public GameObject M240_Icon;
    public GameObject M1911_Icon;
    public GameObject Silenced45_Icon;
    public GameObject Magnum_Icon;
    public GameObject Deserteagle_Icon;
    public GameObject BenelliM3_Icon;
    public GameObject M37_Icon;
    public GameObject Sawnoff_Icon;
    public GameObject BenelliM4_Icon;
    public GameObject M24_Icon;
    public GameObject AWP_Icon;
    public GameObject MiniUZI_Icon;
    public GameObject UMP45_Icon;
    public GameObject P90_Icon;
    public GameObject Medicalkit_Icon;
    // Use this for initialization
    void Start()
    {
        // First runs after one second and then every 0.25 seconds, so a weapon change shows up
        // within a quarter second.
        InvokeRepeating("WeaponsUI",1,0.25f);
    }

    void WeaponsUI()
    {
        // PlayerPrefs.GetString returns an empty string when the key is absent. No branch matches
        // an empty string, so the icons are left as they were.
        currentWeapon = PlayerPrefs.GetString("currentWeapon");

        // The checks are separate ifs, but the names are all distinct, so at most one branch runs
        // per tick. Each matching branch first hides all icons, so exactly one icon ends up
        // visible. For example, "Aek 971" shows Aek971_Icon, while an unknown name changes nothing
        // and keeps the previous icon visible.
        if (currentWeapon == "Punch")
        {
            DisableWeaponsIcons();
            Punch_Icon.SetActive(true);
        }

        if (currentWeapon == "Axe")
        {
            DisableWeaponsIcons();
            Axe_Icon.SetActive(true);
        }
        if (currentWeapon == "Machete")
        {
            DisableWeaponsIcons();
            Machete_Icon.SetActive(true);
        }
        if (currentWeapon == "Hammer")
        {
            DisableWeaponsIcons();
            Hammer_Icon.SetActive(true);
        }
        if (currentWeapon == "M16")
        {
            DisableWeaponsIcons();
            M16_Icon.SetActive(true);
        }
        if (currentWeapon == "AK47")
        {
            DisableWeaponsIcons();
            AK47_Icon.SetActive(true);
        }
        if (currentWeapon == "Famas")
        {
            DisableWeaponsIcons();
            Famas_Icon.SetActive(true);
        }
        if (currentWeapon == "Aek 971")
        {
            DisableWeaponsIcons();
            Aek971_Icon.SetActive(true);
        }
        if (currentWeapon == "Grenade launcher")
        {
            DisableWeaponsIcons();
            Grenadelauncher_Icon.SetActive(true);
        }
        if (currentWeapon == "RPG")
        {
            DisableWeaponsIcons();
            RPG_Icon.SetActive(true);
        }
        if (currentWeapon == "M202")
        {
            DisableWeaponsIcons();
            M202_Icon.SetActive(true);
        }
        if (currentWeapon == "M240")
        {
            DisableWeaponsIcons();
            M240_Icon.SetActive(true);
        }
        if (currentWeapon == "M1911")
        {
            DisableWeaponsIcons();
            M1911_Icon.SetActive(true);
        }
        if (currentWeapon == "Silenced 45")
        {
            DisableWeaponsIcons();
            Silenced45_Icon.SetActive(true);
        }
        if (currentWeapon == "Magnum")
        {
            DisableWeaponsIcons();
            Magnum_Icon.SetActive(true);
        }
        if (currentWeapon == "Desert eagle")
        {
            DisableWeaponsIcons();
            Deserteagle_Icon.SetActive(true);
        }
        if (currentWeapon == "Benelli M3")
        {
            DisableWeaponsIcons();
            BenelliM3_Icon.SetActive(true);
        }
        if (currentWeapon == "M37")
        {
            DisableWeaponsIcons();
            M37_Icon.SetActive(true);
        }
        if (currentWeapon == "Sawn off")
        {
            DisableWeaponsIcons();
            Sawnoff_Icon.SetActive(true);
        }
        if (currentWeapon == "Benelli M4")
        {
            DisableWeaponsIcons();
            BenelliM4_Icon.SetActive(true);
        }
        if (currentWeapon == "M24")
        {
            DisableWeaponsIcons();
            M24_Icon.SetActive(true);
        }
        if (currentWeapon == "AWP")
        {
            DisableWeaponsIcons();
            AWP_Icon.SetActive(true);
        }
        if (currentWeapon == "Mini UZI")
        {
            DisableWeaponsIcons();
            MiniUZI_Icon.SetActive(true);
        }
        if (currentWeapon == "UMP45")
        {
            DisableWeaponsIcons();
            UMP45_Icon.SetActive(true);
        }
        if (currentWeapon == "P90")
        {
            DisableWeaponsIcons();
            P90_Icon.SetActive(true);
        }
        if (currentWeapon == "Medical kit")
        {
            DisableWeaponsIcons();
            Medicalkit_Icon.SetActive(true);
        }
    }
    /// <summary>
    /// Turns off all 26 icon objects. Every icon field must be assigned in the Inspector, because
    /// SetActive on a missing reference throws and stops the update.
    /// </summary>
    void DisableWeaponsIcons()
    {
        Punch_Icon.SetActive(false);
        Axe_Icon.SetActive(false);
        Machete_Icon.SetActive(false);
        Hammer_Icon.SetActive(false);
        M16_Icon.SetActive(false);
        AK47_Icon.SetActive(false);
        Famas_Icon.SetActive(false);
        Aek971_Icon.SetActive(false);
        Grenadelauncher_Icon.SetActive(false);
        RPG_Icon.SetActive(false);
        M202_Icon.SetActive(false);
        M240_Icon.SetActive(false);
        M1911_Icon.SetActive(false);
        Silenced45_Icon.SetActive(false);
        Magnum_Icon.SetActive(false);
        Deserteagle_Icon.SetActive(false);
        BenelliM3_Icon.SetActive(false);
        M37_Icon.SetActive(false);
        Sawnoff_Icon.SetActive(false);
        BenelliM4_Icon.SetActive(false);
        M24_Icon.SetActive(false);
        AWP_Icon.SetActive(false);
        MiniUZI_Icon.SetActive(false);
        UMP45_Icon.SetActive(false);
        P90_Icon.SetActive(false);
        Medicalkit_Icon.SetActive(false);
    }
}
