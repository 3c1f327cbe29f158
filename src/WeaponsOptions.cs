/*
 * Runs a weapon selection menu with seven categories, each a serialized list of weapon entries
 * with its own selected index. ChangeCategory and ChangeWeapon, meant as button handlers, move the
 * category index and the per-category index and choose which weapon object is visible. Update then
 * redraws the stat texts and the Equip button every frame from whatever those indices point to.
 * EquipWeapon stores the chosen weapon's name in ObscuredPrefs under a slot key, and UpdateSlots
 * turns each stored name into one visible icon under the matching slot object. Start must run
 * before UpdateSlots, because it builds the joined name strings that UpdateSlots searches.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponsOptions : MonoBehaviour
{
	/// <summary>
	/// List all available Weapon types
	/// </summary>
	[System.Serializable]
	public class WeaponTypes
	{
		/// <summary>
		/// Must equal one of the seven exact literals the methods compare against ("Assault
		/// Rifles", "Grenades", "LMGS", "Pistols", "Shotguns", "SMGS", "Snipers"). Any other text
		/// matches no branch, so Update and ChangeCategory leave the panel and objects as they
		/// were.
		/// </summary>
		public string weaponCategories;

	}

	#region AssaultRiflesWeapons
	/// <summary>
	/// Each of the seven entry classes has the same fields. weaponName is shown, stored in prefs
	/// and used to find a slot child by that exact name; the ammo, fire rate and damage strings are
	/// shown as-is; weaponValue is compared against the stored score; weaponObject is the scene
	/// object made visible when the entry is selected.
	/// </summary>
	[System.Serializable]
	public class AssaultRiflesWeapons
	{
		public string weaponName;
		public string weaponAmmo;
		public string weaponFireRate;
		public string weaponDamage;
		public int weaponValue;
		public GameObject weaponObject;
	}

	/// <summary>
	/// Holds the category's names joined into one string, built once in Start; UpdateSlots checks
	/// it with a substring test to decide which slot a stored name belongs to.
	/// </summary>
	private string assaultRiflesWeapons_List;
	#endregion
	#region GrenadesWeapons

	[System.Serializable]
	public class GrenadesWeapons
	{
		public string weaponName;
		public string weaponAmmo;
		public string weaponFireRate;
		public string weaponDamage;
		public int weaponValue;
		public GameObject weaponObject;
	}

	/// <summary>
	/// Built in Start as each name followed by "|", so two grenades "A" and "B" give "A|B|".
	/// </summary>
	private string grenadesWeapons_List;
	#endregion
	#region LMGSWeapons

	[System.Serializable]
	public class LMGSWeapons
	{
		public string weaponName;
		public string weaponAmmo;
		public string weaponFireRate;
		public string weaponDamage;
		public int weaponValue;
		public GameObject weaponObject;
	}


	private string lmgsWeapons_List;
	#endregion
	#region PistolWeapons

	[System.Serializable]
	public class PistolsWeapons
	{
		public string weaponName;
		public string weaponAmmo;
		public string weaponFireRate;
		public string weaponDamage;
		public int weaponValue;
		public GameObject weaponObject;
	}


	private string pistolsWeapons_List;
	#endregion
	#region ShotgunsWeapons

	[System.Serializable]
	public class ShotgunsWeapons
	{
		public string weaponName;
		public string weaponAmmo;
		public string weaponFireRate;
		public string weaponDamage;
		public int weaponValue;
		public GameObject weaponObject;
	}


	private string shotgunsWeapons_List;
	#endregion
	#region SMGSWeapons

	[System.Serializable]
	public class SMGSWeapons
	{
		public string weaponName;
		public string weaponAmmo;
		public string weaponFireRate;
		public string weaponDamage;
		public int weaponValue;
		public GameObject weaponObject;
	}


	private string smgsWeapons_List;
	#endregion
	#region SnipersWeapons

	[System.Serializable]
	public class SnipersWeapons
	{
		public string weaponName;
		public string weaponAmmo;
		public string weaponFireRate;
		public string weaponDamage;
		public int weaponValue;
		public GameObject weaponObject;
	}


	private string snipersWeapons_List;
	#endregion

	/// <summary>
	/// Clip played on Audio by every button handler through PlayButtonSound.
	/// </summary>
	public AudioClip Button;
	public AudioSource Audio;
	/// <summary>
	/// Update disables this button whenever the stored score does not exceed the selected weapon's
	/// value, and EquipWeapon checks the same condition again.
	/// </summary>
	public Button Equip;
	public Text EquipText;
	/// <summary>
	/// Slot containers whose children are named after weapons. Pistols go to Slot2, grenades go to
	/// Slot4, and every other category shares Slot3.
	/// </summary>
	public GameObject Slot2;
	public GameObject Slot3;
	public GameObject Slot4;
	public Text WeaponName;
	public Text WeaponAmmo;
	public Text WeaponFireRate;
	public Text WeaponDamage;
	public Text WeaponValue;
	public Text WeaponCategory;

	/// <summary>
	/// Indexed by selectedWeaponType, which ChangeCategory keeps between 0 and 6, so this list
	/// needs at least seven entries.
	/// </summary>
	public List<WeaponTypes> weaponTypes;
	public int selectedWeaponType;

	/// <summary>
	/// Each list below is indexed by the selected field that follows it; ChangeCategory and
	/// ChangeWeapon are the only code shown that changes those indices.
	/// </summary>
	public List<AssaultRiflesWeapons> assaultRiflesWeapons;
	public int selectedAssaultRiflesWeapon;

	public List<GrenadesWeapons> grenadesWeapons;
	public int selectedGrenadesWeapon;

	public List<LMGSWeapons> lmgsWeapons;
	public int selectedLMGSWeapon;

	public List<PistolsWeapons> pistolsWeapons;
	public int selectedPistolsWeapon;

	public List<ShotgunsWeapons> shotgunsWeapons;
	public int selectedShotgunsWeapon;

	public List<SMGSWeapons> smgsWeapons;
	public int selectedSMGSWeapon;

	public List<SnipersWeapons> snipersWeapons;
	public int selectedSnipersWeapon;

	// Use this for initialization
	void Start()
	{
		// A string field starts as null, and += treats null as empty, so the first name simply
		// begins the string. If a list is empty, its field stays null.
		for (int i = 0; i < assaultRiflesWeapons.Count; i++)
		{
			assaultRiflesWeapons_List += assaultRiflesWeapons[i].weaponName;
		}

		for (int i = 0; i < grenadesWeapons.Count; i++)
		{
			// The "|" after each name separates entries in the joined string; the assault rifle
			// loop above appends names with nothing between them.
			grenadesWeapons_List += grenadesWeapons[i].weaponName + "|";
		}

		for (int i = 0; i < lmgsWeapons.Count; i++)
		{
			lmgsWeapons_List += lmgsWeapons[i].weaponName + "|";
		}

		for (int i = 0; i < pistolsWeapons.Count; i++)
		{
			pistolsWeapons_List += pistolsWeapons[i].weaponName + "|";
		}

		for (int i = 0; i < shotgunsWeapons.Count; i++)
		{
			shotgunsWeapons_List += shotgunsWeapons[i].weaponName + "|";
		}

		for (int i = 0; i < smgsWeapons.Count; i++)
		{
			smgsWeapons_List += smgsWeapons[i].weaponName + "|";
		}

		for (int i = 0; i < snipersWeapons.Count; i++)
		{
			snipersWeapons_List += snipersWeapons[i].weaponName + "|";
		}

		// Runs after every joined string exists, so the slot icons reflect whatever ObscuredPrefs
		// held from an earlier session.
		UpdateSlots();
	}

	public void PlayButtonSound()
	{
		// Reassigning the clip before Play restarts the sound on each press instead of layering
		// copies.
		Audio.clip = Button;
		Audio.Play();
	}

	// Update is called once per frame
	void Update()
	{
		// The category checks are separate ifs, but only one can match because each compares
		// against a different literal. Because this runs every frame, a change to the score made
		// elsewhere shows up on the next frame.
		if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
		{
			WeaponName.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponName;
			WeaponAmmo.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponAmmo;
			WeaponFireRate.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponFireRate;
			WeaponDamage.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponDamage;
			WeaponValue.text = assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponValue.ToString();

			// The comparison is <=, so equal values lock the button. With a score of 500, a weapon
			// worth 500 greys the button out, while one worth 499 enables it.
			if (ObscuredPrefs.GetInt("pwScore") <= assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponValue)
			{
				Equip.interactable = false;
				// Alpha 100 of 255 dims the label to show the locked state; 180 below is the
				// brighter unlocked look.
				EquipText.color = new Color32(255, 255, 255, 100);
			}
			else
			{
				Equip.interactable = true;
				EquipText.color = new Color32(255, 255, 255, 180);
			}
		}

		// Same layout as the assault rifle block, reading the grenade list at
		// selectedGrenadesWeapon.
		if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
		{
			WeaponName.text = grenadesWeapons[selectedGrenadesWeapon].weaponName;
			WeaponAmmo.text = grenadesWeapons[selectedGrenadesWeapon].weaponAmmo;
			WeaponFireRate.text = grenadesWeapons[selectedGrenadesWeapon].weaponFireRate;
			WeaponDamage.text = grenadesWeapons[selectedGrenadesWeapon].weaponDamage;
			WeaponValue.text = grenadesWeapons[selectedGrenadesWeapon].weaponValue.ToString();
			if (ObscuredPrefs.GetInt("pwScore") <= grenadesWeapons[selectedGrenadesWeapon].weaponValue)
			{
				Equip.interactable = false;
				EquipText.color = new Color32(255, 255, 255, 100);
			}
			else
			{
				Equip.interactable = true;
				EquipText.color = new Color32(255, 255, 255, 180);
			}
		}

		// Same layout, reading the LMG list at selectedLMGSWeapon.
		if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
		{
			WeaponName.text = lmgsWeapons[selectedLMGSWeapon].weaponName;
			WeaponAmmo.text = lmgsWeapons[selectedLMGSWeapon].weaponAmmo;
			WeaponFireRate.text = lmgsWeapons[selectedLMGSWeapon].weaponFireRate;
			WeaponDamage.text = lmgsWeapons[selectedLMGSWeapon].weaponDamage;
			WeaponValue.text = lmgsWeapons[selectedLMGSWeapon].weaponValue.ToString();
			if (ObscuredPrefs.GetInt("pwScore") <= lmgsWeapons[selectedLMGSWeapon].weaponValue)
			{
				Equip.interactable = false;
				EquipText.color = new Color32(255, 255, 255, 100);
			}
			else
			{
				Equip.interactable = true;
				EquipText.color = new Color32(255, 255, 255, 180);
			}
		}

		// Same layout, reading the pistol list at selectedPistolsWeapon.
		if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
		{
			WeaponName.text = pistolsWeapons[selectedPistolsWeapon].weaponName;
			WeaponAmmo.text = pistolsWeapons[selectedPistolsWeapon].weaponAmmo;
			WeaponFireRate.text = pistolsWeapons[selectedPistolsWeapon].weaponFireRate;
			WeaponDamage.text = pistolsWeapons[selectedPistolsWeapon].weaponDamage;
			WeaponValue.text = pistolsWeapons[selectedPistolsWeapon].weaponValue.ToString();
			if (ObscuredPrefs.GetInt("pwScore") <= pistolsWeapons[selectedPistolsWeapon].weaponValue)
			{
				Equip.interactable = false;
				EquipText.color = new Color32(255, 255, 255, 100);
			}
			else
			{
				Equip.interactable = true;
				EquipText.color = new Color32(255, 255, 255, 180);
			}
		}

		// Same layout, reading the shotgun list at selectedShotgunsWeapon.
		if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
		{
			WeaponName.text = shotgunsWeapons[selectedShotgunsWeapon].weaponName;
			WeaponAmmo.text = shotgunsWeapons[selectedShotgunsWeapon].weaponAmmo;
			WeaponFireRate.text = shotgunsWeapons[selectedShotgunsWeapon].weaponFireRate;
			WeaponDamage.text = shotgunsWeapons[selectedShotgunsWeapon].weaponDamage;
			WeaponValue.text = shotgunsWeapons[selectedShotgunsWeapon].weaponValue.ToString();
			if (ObscuredPrefs.GetInt("pwScore") <= shotgunsWeapons[selectedShotgunsWeapon].weaponValue)
			{
				Equip.interactable = false;
				EquipText.color = new Color32(255, 255, 255, 100);
			}
			else
			{
				Equip.interactable = true;
				EquipText.color = new Color32(255, 255, 255, 180);
			}
		}

		// Same layout, reading the SMG list at selectedSMGSWeapon.
		if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
		{
			WeaponName.text = smgsWeapons[selectedSMGSWeapon].weaponName;
			WeaponAmmo.text = smgsWeapons[selectedSMGSWeapon].weaponAmmo;
			WeaponFireRate.text = smgsWeapons[selectedSMGSWeapon].weaponFireRate;
			WeaponDamage.text = smgsWeapons[selectedSMGSWeapon].weaponDamage;
			WeaponValue.text = smgsWeapons[selectedSMGSWeapon].weaponValue.ToString();
			if (ObscuredPrefs.GetInt("pwScore") <= smgsWeapons[selectedSMGSWeapon].weaponValue)
			{
				Equip.interactable = false;
				EquipText.color = new Color32(255, 255, 255, 100);
			}
			else
			{
				Equip.interactable = true;
				EquipText.color = new Color32(255, 255, 255, 180);
			}
		}

		// Same layout, reading the sniper list at selectedSnipersWeapon.
		if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
		{
			WeaponName.text = snipersWeapons[selectedSnipersWeapon].weaponName;
			WeaponAmmo.text = snipersWeapons[selectedSnipersWeapon].weaponAmmo;
			WeaponFireRate.text = snipersWeapons[selectedSnipersWeapon].weaponFireRate;
			WeaponDamage.text = snipersWeapons[selectedSnipersWeapon].weaponDamage;
			WeaponValue.text = snipersWeapons[selectedSnipersWeapon].weaponValue.ToString();
			if (ObscuredPrefs.GetInt("pwScore") <= snipersWeapons[selectedSnipersWeapon].weaponValue)
			{
				Equip.interactable = false;
				EquipText.color = new Color32(255, 255, 255, 100);
			}
			else
			{
				Equip.interactable = true;
				EquipText.color = new Color32(255, 255, 255, 180);
			}
		}
	}

	/// <summary>
	/// Changes the selected category
	/// </summary>
	/// <param name="value">If set to <c>true</c> go up in the list</param>
	public void ChangeCategory(bool value)
	{
		// Every handler plays the click first, even when the index is already at a limit and
		// nothing else changes.
		PlayButtonSound();
		if (value)
		{
			// The index is clamped rather than wrapped: at 6, going up stays at 6, and at 0, going
			// down stays at 0.
			if (selectedWeaponType == 6)
			{
			}
			else { selectedWeaponType += 1; }
		}
		else
		{
			if (selectedWeaponType > 0) { selectedWeaponType -= 1; }
		}

		//To prevent looping through objects
		selectedAssaultRiflesWeapon = 0;
		// Every per-category index is reset, not just the new one, so each category starts again
		// at its first weapon. This also keeps Update from reading a leftover index that could
		// exceed a shorter list.
		selectedGrenadesWeapon = 0;
		selectedLMGSWeapon = 0;
		selectedPistolsWeapon = 0;
		selectedShotgunsWeapon = 0;
		selectedSMGSWeapon = 0;
		selectedSnipersWeapon = 0;

		//Disable all objects
		for (int i = 0; i < assaultRiflesWeapons.Count; i++)
		{
			// Hiding every object in every category clears whatever the previous category showed
			// before one object is turned back on.
			assaultRiflesWeapons[i].weaponObject.SetActive(false);
		}

		for (int i = 0; i < grenadesWeapons.Count; i++)
		{
			grenadesWeapons[i].weaponObject.SetActive(false);
		}

		for (int i = 0; i < lmgsWeapons.Count; i++)
		{
			lmgsWeapons[i].weaponObject.SetActive(false);
		}

		for (int i = 0; i < pistolsWeapons.Count; i++)
		{
			pistolsWeapons[i].weaponObject.SetActive(false);
		}

		for (int i = 0; i < shotgunsWeapons.Count; i++)
		{
			shotgunsWeapons[i].weaponObject.SetActive(false);
		}

		for (int i = 0; i < smgsWeapons.Count; i++)
		{
			smgsWeapons[i].weaponObject.SetActive(false);
		}

		for (int i = 0; i < snipersWeapons.Count; i++)
		{
			snipersWeapons[i].weaponObject.SetActive(false);
		}

		//Enable element[0] of every category
		if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
		{
			// Element 0 is shown to match the index reset above, so the selected category's list
			// must hold at least one entry.
			assaultRiflesWeapons[0].weaponObject.SetActive(true);
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
		{
			grenadesWeapons[0].weaponObject.SetActive(true);
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
		{
			lmgsWeapons[0].weaponObject.SetActive(true);
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
		{
			pistolsWeapons[0].weaponObject.SetActive(true);
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
		{
			shotgunsWeapons[0].weaponObject.SetActive(true);
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
		{
			smgsWeapons[0].weaponObject.SetActive(true);
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
		{
			snipersWeapons[0].weaponObject.SetActive(true);
		}

		// The label is set only here, so it shows nothing new until the first category change.
		WeaponCategory.text = weaponTypes[selectedWeaponType].weaponCategories;
	}

	/// <summary>
	/// Changes the weapon
	/// </summary>
	/// <param name="value">If set to <c>true</c> it goes up in the item list.</param>
	public void ChangeWeapon(bool value)
	{
		// Only the branch for the current category runs, so the other categories' indices and
		// objects stay untouched.
		PlayButtonSound();

		// Each category but grenades stops at its own fixed upper index (7, 2, 3, 1 ...), so a list must
		// hold at least that many entries plus one for the indexing below.
		if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
		{
			if (value)
			{
				// Going up from 6 gives 7 and then stops there; going down from 0 stays at 0.
				if (selectedAssaultRiflesWeapon == 7)
				{
				}
				else { selectedAssaultRiflesWeapon += 1; }
			}
			else
			{
				if (selectedAssaultRiflesWeapon > 0) { selectedAssaultRiflesWeapon -= 1; }
			}

			//Disable Every Object
			for (int i = 0; i < assaultRiflesWeapons.Count; i++)
			{
				// Hides every rifle so that exactly one object, the selected one, is visible
				// afterwards.
				assaultRiflesWeapons[i].weaponObject.SetActive(false);
			}

			//Enable Selected Object
			assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponObject.SetActive(true);
		}
		else if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
		{
			if (value)
			{
				// Only grenades bound the index by the list size. With three grenades, index 2 is
				// the last and going up leaves it at 2.
				if (selectedGrenadesWeapon == grenadesWeapons.Count - 1)
				{
				}
				else { selectedGrenadesWeapon += 1; }
			}
			else
			{
				if (selectedGrenadesWeapon > 0) { selectedGrenadesWeapon -= 1; }
			}

			//Disable Every Object
			for (int i = 0; i < grenadesWeapons.Count; i++)
			{
				grenadesWeapons[i].weaponObject.SetActive(false);
			}

			//Enable Selected Object
			grenadesWeapons[selectedGrenadesWeapon].weaponObject.SetActive(true);
		}
		else if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
		{
			if (value)
			{
				// Going up from 0 gives 1, then 2, then stays at 2.
				if (selectedLMGSWeapon == 2)
				{
				}
				else { selectedLMGSWeapon += 1; }
			}
			else
			{
				if (selectedLMGSWeapon > 0) { selectedLMGSWeapon -= 1; }
			}

			//Disable Every Object
			for (int i = 0; i < lmgsWeapons.Count; i++)
			{
				lmgsWeapons[i].weaponObject.SetActive(false);
			}

			//Enable Selected Object
			lmgsWeapons[selectedLMGSWeapon].weaponObject.SetActive(true);
		}
		else if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
		{
			if (value)
			{
				// The same bound of 2 as the LMG branch.
				if (selectedPistolsWeapon == 2)
				{
				}
				else { selectedPistolsWeapon += 1; }
			}
			else
			{
				if (selectedPistolsWeapon > 0) { selectedPistolsWeapon -= 1; }
			}

			//Disable Every Object
			for (int i = 0; i < pistolsWeapons.Count; i++)
			{
				pistolsWeapons[i].weaponObject.SetActive(false);
			}

			//Enable Selected Object
			pistolsWeapons[selectedPistolsWeapon].weaponObject.SetActive(true);
		}
		else if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
		{
			if (value)
			{
				// Going up stops at index 3, which is the fourth shotgun.
				if (selectedShotgunsWeapon == 3)
				{
				}
				else { selectedShotgunsWeapon += 1; }
			}
			else
			{
				if (selectedShotgunsWeapon > 0) { selectedShotgunsWeapon -= 1; }
			}

			//Disable Every Object
			for (int i = 0; i < shotgunsWeapons.Count; i++)
			{
				shotgunsWeapons[i].weaponObject.SetActive(false);
			}

			//Enable Selected Object
			shotgunsWeapons[selectedShotgunsWeapon].weaponObject.SetActive(true);
		}
		else if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
		{
			if (value)
			{
				// Going up stops at index 3, as for shotguns.
				if (selectedSMGSWeapon == 3)
				{
				}
				else { selectedSMGSWeapon += 1; }
			}
			else
			{
				if (selectedSMGSWeapon > 0) { selectedSMGSWeapon -= 1; }
			}

			//Disable Every Object
			for (int i = 0; i < smgsWeapons.Count; i++)
			{
				smgsWeapons[i].weaponObject.SetActive(false);
			}

			//Enable Selected Object
			smgsWeapons[selectedSMGSWeapon].weaponObject.SetActive(true);
		}
		else if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
		{
			if (value)
			{
				// Going up stops at index 1, so only the first two snipers can be reached.
				if (selectedSnipersWeapon == 1)
				{
				}
				else { selectedSnipersWeapon += 1; }
			}
			else
			{
				if (selectedSnipersWeapon > 0) { selectedSnipersWeapon -= 1; }
			}

			//Disable Every Object
			for (int i = 0; i < snipersWeapons.Count; i++)
			{
				snipersWeapons[i].weaponObject.SetActive(false);
			}

			//Enable Selected Object
			snipersWeapons[selectedSnipersWeapon].weaponObject.SetActive(true);
		}
	}

	/// <summary>
	/// Equip this instance.
	/// </summary>
	public void EquipWeapon()
	{
		PlayButtonSound();
		// Each branch writes the selected weapon's name under that category's slot key. The score
		// is only compared and never changed here.
		if (weaponTypes[selectedWeaponType].weaponCategories == "Assault Rifles")
		{
			// Equipping here needs the score to be above the weapon value.
			if (ObscuredPrefs.GetInt("pwScore") > assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponValue)
			{
				// Assault rifles, LMGs, shotguns, SMGs and snipers all write "Slot3", so equipping
				// one replaces whichever of them was stored before.
				ObscuredPrefs.SetString("Slot3", assaultRiflesWeapons[selectedAssaultRiflesWeapon].weaponName);

			}
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Grenades")
		{
			if (ObscuredPrefs.GetInt("pwScore") > grenadesWeapons[selectedGrenadesWeapon].weaponValue)
			{
				// Grenades have a slot key of their own, so they never displace the Slot3 weapon.
				ObscuredPrefs.SetString("Slot4", grenadesWeapons[selectedGrenadesWeapon].weaponName);
			}
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "LMGS")
		{
			if (ObscuredPrefs.GetInt("pwScore") > lmgsWeapons[selectedLMGSWeapon].weaponValue)
			{
				ObscuredPrefs.SetString("Slot3", lmgsWeapons[selectedLMGSWeapon].weaponName);
			}
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Pistols")
		{
			if (ObscuredPrefs.GetInt("pwScore") > pistolsWeapons[selectedPistolsWeapon].weaponValue)
			{
				// Pistols use "Slot2" alone.
				ObscuredPrefs.SetString("Slot2", pistolsWeapons[selectedPistolsWeapon].weaponName);
			}
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Shotguns")
		{
			if (ObscuredPrefs.GetInt("pwScore") > shotgunsWeapons[selectedShotgunsWeapon].weaponValue)
			{
				ObscuredPrefs.SetString("Slot3", shotgunsWeapons[selectedShotgunsWeapon].weaponName);
			}
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "SMGS")
		{
			if (ObscuredPrefs.GetInt("pwScore") > smgsWeapons[selectedSMGSWeapon].weaponValue)
			{
				ObscuredPrefs.SetString("Slot3", smgsWeapons[selectedSMGSWeapon].weaponName);
			}
		}

		if (weaponTypes[selectedWeaponType].weaponCategories == "Snipers")
		{
			if (ObscuredPrefs.GetInt("pwScore") > snipersWeapons[selectedSnipersWeapon].weaponValue)
			{
				ObscuredPrefs.SetString("Slot3", snipersWeapons[selectedSnipersWeapon].weaponName);
			}
		}

		// Refreshes the icons straight away, so a successful equip shows without waiting for a
		// restart.
		UpdateSlots();
	}

	/// <summary>
	/// Updates the slots
	/// </summary>
	void UpdateSlots()
	{
		// An empty or missing "Slot3" value skips the block, so the slot keeps its icons as they
		// were.
		if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")))
		{
			// This is a substring test against the joined names, so a stored name counts as a
			// member if it appears anywhere in that string.
			if (assaultRiflesWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
			{
				// GetComponentsInChildren includes the slot object's own Image as well as those on
				// its children, so all of them go dark before one is turned back on.
				var ch = Slot3.GetComponentsInChildren<Image>();
				foreach (Image c in ch)
				{
					c.enabled = false;
				}

				// FindChild looks only at direct children by exact name, so the slot needs a child
				// named exactly like the stored weaponName. The first Image in that child or below
				// it is the one shown.
				Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponentInChildren<Image>().enabled = true;

			}
		}

		if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot4")))
		{
			// Grenade names are checked only against "Slot4", matching where EquipWeapon stores
			// them.
			if (grenadesWeapons_List.Contains(ObscuredPrefs.GetString("Slot4")))
			{
				var ch = Slot4.GetComponentsInChildren<Image>();
				foreach (Image c in ch)
				{
					c.enabled = false;
				}

				Slot4.transform.FindChild(ObscuredPrefs.GetString("Slot4")).gameObject.GetComponentInChildren<Image>().enabled = true;

			}
		}

		// Slot3 is tested against each of its five lists in turn. Every match hides the same
		// images and shows the same named child, so more than one match ends in the same state as
		// a single match.
		if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")))
		{
			if (lmgsWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
			{
				var ch = Slot3.GetComponentsInChildren<Image>();
				foreach (Image c in ch)
				{
					c.enabled = false;
				}

				Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponentInChildren<Image>().enabled = true;

			}
		}

		if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot2")))
		{
			// Pistol names are checked only against "Slot2".
			if (pistolsWeapons_List.Contains(ObscuredPrefs.GetString("Slot2")))
			{
				var ch = Slot2.GetComponentsInChildren<Image>();
				foreach (Image c in ch)
				{
					c.enabled = false;
				}

				Slot2.transform.FindChild(ObscuredPrefs.GetString("Slot2")).gameObject.GetComponentInChildren<Image>().enabled = true;

			}
		}

		if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")))
		{
			// Same Slot3 handling, checked against the shotgun names.
			if (shotgunsWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
			{
				var ch = Slot3.GetComponentsInChildren<Image>();
				foreach (Image c in ch)
				{
					c.enabled = false;
				}

				Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponentInChildren<Image>().enabled = true;

			}
		}

		if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")))
		{
			// Same Slot3 handling, checked against the SMG names.
			if (smgsWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
			{
				var ch = Slot3.GetComponentsInChildren<Image>();
				foreach (Image c in ch)
				{
					c.enabled = false;
				}

				Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponentInChildren<Image>().enabled = true;

			}
		}

		if (!string.IsNullOrEmpty(ObscuredPrefs.GetString("Slot3")))
		{
			// Same Slot3 handling, checked against the sniper names, and this is the last of the
			// five Slot3 checks.
			if (snipersWeapons_List.Contains(ObscuredPrefs.GetString("Slot3")))
			{
				var ch = Slot3.GetComponentsInChildren<Image>();
				foreach (Image c in ch)
				{
					c.enabled = false;
				}

				Slot3.transform.FindChild(ObscuredPrefs.GetString("Slot3")).gameObject.GetComponentInChildren<Image>().enabled = true;

			}
		}
	}
}
