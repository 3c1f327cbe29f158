/*
 * Builds the lobby scene in code from three static tables. Maps becomes the scene list of
 * bl_Lobby, and Categories with Arsenal becomes the weapon menus of both bl_LobbyUI and the
 * separate WeaponsOptions loadout menu. Prefabs registers the RoomInfo and RankInfo rows, which
 * Build loads back by name, so it has to run before the scene is built. Build first assigns the
 * references it needs, then lets Fill stub every empty one, and only then sets texts and hides
 * windows on those stubs.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene Lobby: the GameController with the lobby, its windows, the weapon lists and slots, and the
/// loadout menu; plus the RoomInfo and RankInfo row prefabs.
/// </summary>
public static class LobbyScene
{
    // shown name, scene name, default players, max players, then the modes it allows
    public static readonly object[][] Maps =
    {
        new object[] { "Warehouse", "Map_Warehouse", 8, 12, "TDM", "DM", "GUNGAME" },
        new object[] { "Desert", "Map_Desert", 10, 16, "TDM", "SNIPER", "BERSERKER" },
        new object[] { "City", "Map_City", 12, 16, "TDM", "DM", "SNIPER", "GUNGAME", "BERSERKER", "ZOMBIE" },
        new object[] { "Docks", "Map_Docks", 6, 8, "DM", "ZOMBIE" },
    };

    /// <summary>
    /// Order matters: Arm pairs each index with the list field at the same position and picks the
    /// slot from it, and both menus start on entry 0.
    /// </summary>
    public static readonly string[] Categories = { "Assault Rifles", "Grenades", "LMGS", "Pistols", "Shotguns", "SMGS", "Snipers" };

    // category, name, ammo, fire rate, damage, score needed
    public static readonly string[][] Arsenal =
    {
        new[] { "Assault Rifles", "M16", "30/120", "750", "32", "0" },
        new[] { "Assault Rifles", "AK47", "30/120", "600", "38", "200" },
        new[] { "Assault Rifles", "Famas", "25/100", "900", "30", "400" },
        new[] { "Assault Rifles", "Aek 971", "30/120", "900", "31", "600" },
        new[] { "Assault Rifles", "QBZ-95", "30/120", "650", "33", "900" },
        new[] { "Assault Rifles", "Steyr AUG", "30/120", "680", "34", "1200" },
        new[] { "Assault Rifles", "XM8", "30/120", "750", "33", "1500" },
        new[] { "Assault Rifles", "AKS-74U", "30/120", "700", "30", "2000" },
        new[] { "Grenades", "M84 Grenade", "1/3", "1", "80", "0" },
        new[] { "Grenades", "Smoke Grenade", "1/2", "1", "0", "300" },
        new[] { "LMGS", "M240", "100/200", "650", "40", "800" },
        new[] { "LMGS", "M249", "100/200", "800", "36", "1400" },
        new[] { "LMGS", "MG4", "100/200", "850", "35", "2200" },
        new[] { "Pistols", "Colt-SSP", "12/48", "300", "22", "0" },
        new[] { "Pistols", "M1911", "7/35", "350", "30", "150" },
        new[] { "Pistols", "Desert eagle", "7/28", "250", "48", "700" },
        new[] { "Shotguns", "Benelli M3", "7/28", "70", "90", "300" },
        new[] { "Shotguns", "M37", "6/24", "60", "95", "500" },
        new[] { "Shotguns", "Sawn off", "2/24", "120", "110", "900" },
        new[] { "Shotguns", "Benelli M4", "7/28", "200", "85", "1600" },
        new[] { "SMGS", "Mini UZI", "32/128", "950", "20", "100" },
        new[] { "SMGS", "UMP45", "25/100", "600", "28", "450" },
        new[] { "SMGS", "P90", "50/150", "900", "23", "1000" },
        new[] { "SMGS", "MP5", "30/120", "800", "24", "1300" },
        new[] { "Snipers", "M24", "5/20", "40", "95", "1100" },
        new[] { "Snipers", "AWP", "5/20", "35", "110", "2500" },
    };

    public static void Prefabs()
    {
        // Registered under the names Build passes to Resources.Load.
        Stage.Prefab("RoomInfo", root =>
        {
            root.AddComponent<Image>();
            Fill(root.AddComponent<bl_RoomInfo>());
        });
        Stage.Prefab("RankInfo", root => Fill(root.AddComponent<bl_RankInfo>()));
    }

    public static void Build()
    {
        GameObject gc = Obj("GameController", null, "GameController");
        AudioSource audio = gc.AddComponent<AudioSource>();
        bl_Lobby lobby = gc.AddComponent<bl_Lobby>();
        bl_LobbyUI ui = gc.AddComponent<bl_LobbyUI>();
        UserOptionsManager options = gc.AddComponent<UserOptionsManager>();

        lobby.RoomTime = new[] { 300, 600, 900 };
        lobby.MaxPlayers = new[] { 2, 4, 6, 8, 10, 12, 16 };
        lobby.m_MaxPlayer = 3;
        lobby.GameModes = new[] { "TDM", "DM", "SNIPER", "GUN GAME", "BERSERKER", "ZOMBIE" };
        // Each row becomes one AllScenes entry. The first four cells give the name, the scene name
        // and the two player counts, and every later cell turns one mode flag on. For example, the
        // Docks row gives 6 default and 8 max players, with DM and ZOMBIE on.
        foreach (object[] map in Maps)
        {
            bl_Lobby.AllScenes scene = new bl_Lobby.AllScenes
            {
                m_name = (string)map[0], m_SceneName = (string)map[1], DefaultPlayers = (int)map[2], MaxPlayers = (int)map[3],
                PreviewImage = new Sprite { name = map[0] + " preview" },
            };
            // Mode strings are used as public field names on AllScenes; for an unknown one
            // GetField returns null and SetValue throws.
            foreach (string mode in map.Skip(4)) Set(scene, mode, true);
            lobby.sceneManager.Add(scene);
        }
        // Fill only stubs references that are still empty, so BlockUpdate is a fresh placeholder
        // here and can only be switched off after this call.
        Fill(lobby);
        lobby.BlockUpdate.SetActive(false);

        // Audio and the row prefabs are set before Fill so it keeps them instead of making
        // placeholder children.
        ui.Audio = audio;
        ui.RoomInfoPrefab = (GameObject)Resources.Load("RoomInfo");
        ui.RankInfoPrefab = (GameObject)Resources.Load("RankInfo");
        Fill(ui);
        // These texts, colours and windows are placeholders Fill just made, so this block must
        // follow it.
        ui.PlayerNameImput.text = "Player";
        ui.search_mode.captionText.text = "Name";
        ui.LoadingText.text = "Connecting to server..";
        ui.FadeImage.color = new Color(0, 0, 0, 0);
        ui.FadeImage.gameObject.SetActive(false);
        ui.WeaponCategory.text = Categories[0];
        // All eleven listed windows start inactive.
        foreach (GameObject window in new[] { ui.Contest, ui.Rooms, ui.CreateRoom, ui.Weapons, ui.Ranking, ui.Options, ui.Servers,
            ui.EnterPassword, ui.StandalonePopupUpdate, ui.StandalonePopupDownload, ui.ConfirmRedirect })
            window.SetActive(false);
        GameObject spinner = Obj("Spinner", ui.Loading.transform);
        spinner.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        spinner.AddComponent<bl_LoadingEffect>().Loading = true;
        // In the lobby UI the previews hang under the Weapons window, and each slot entry carries
        // a MeshRenderer.
        Arm(ui, Obj("Preview", ui.Weapons.transform).transform, typeof(MeshRenderer));

        Fill(options);
        options.AvatarPopup.SetActive(false);

        GameObject menu = Obj("WeaponsOptions");
        WeaponsOptions loadout = menu.AddComponent<WeaponsOptions>();
        loadout.Audio = menu.AddComponent<AudioSource>();
        Fill(loadout);
        loadout.WeaponCategory.text = Categories[0];
        // The loadout menu gets the same setup, but with Image slot parts and previews under its
        // own root.
        Arm(loadout, Obj("Preview", menu.transform).transform, typeof(Image));
    }

    /// <summary>
    /// The category list, the weapon lists with a preview object each, and one child per weapon in
    /// the slot it can fill, holding the slot's kind of component.
    /// </summary>
    static void Arm(Component owner, Transform previews, System.Type slotPart)
    {
        // Works purely by reflection on public fields (weaponTypes, the seven lists, Slot2 to
        // Slot4) and a nested WeaponTypes class, so both owner classes need these exact names.
        System.Type types = owner.GetType();
        IList categories = (IList)Get(owner, "weaponTypes");
        foreach (string category in Categories)
        {
            object entry = System.Activator.CreateInstance(types.GetNestedType("WeaponTypes"));
            Set(entry, "weaponCategories", category);
            categories.Add(entry);
        }
        string[] lists = { "assaultRiflesWeapons", "grenadesWeapons", "lmgsWeapons", "pistolsWeapons", "shotgunsWeapons", "smgsWeapons", "snipersWeapons" };
        for (int c = 0; c < Categories.Length; c++)
        {
            IList list = (IList)Get(owner, lists[c]);
            // The entry class comes from the list's generic argument, so each owner may use its
            // own.
            System.Type kind = list.GetType().GetGenericArguments()[0];
            // Pistols (index 3) go to Slot2, Grenades (index 1) to Slot4, and every other category
            // to Slot3.
            GameObject slot = (GameObject)Get(owner, c == 3 ? "Slot2" : c == 1 ? "Slot4" : "Slot3");
            // Weapons keep their Arsenal order; Snipers yields M24 then AWP.
            foreach (string[] w in Arsenal.Where(a => a[0] == Categories[c]))
            {
                object weapon = System.Activator.CreateInstance(kind);
                Set(weapon, "weaponName", w[1]);
                Set(weapon, "weaponAmmo", w[2]);
                Set(weapon, "weaponFireRate", w[3]);
                Set(weapon, "weaponDamage", w[4]);
                // Only the score needed becomes a number; ammo, fire rate and damage stay text.
                Set(weapon, "weaponValue", int.Parse(w[5]));
                // Only M16, the first weapon of the first category while the list is still empty,
                // gets an active preview.
                Set(weapon, "weaponObject", Obj(w[1], previews, null, list.Count == 0 && c == 0));
                list.Add(weapon);
                Component part = Obj(w[1], slot.transform).AddComponent(slotPart);
                // A MeshRenderer is a Renderer and an Image is a Behaviour, so together these two
                // checks disable either kind of slot part.
                if (part is Renderer mesh) mesh.enabled = false;
                if (part is Behaviour icon) icon.enabled = false;
            }
        }
    }
}
