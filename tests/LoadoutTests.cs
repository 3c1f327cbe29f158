using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LoadoutTests
{
    static bool Shown(string path) { return Get<MeshRenderer>(path).enabled; }

    [Fact]
    public void FirstRunGetsTheDefaultSidearm()
    {
        new Play("Lobby");
        Assert.Equal("Colt-SSP", ObscuredPrefs.GetString("Slot2"));
        Assert.True(Shown("GameController/Slot2/Colt-SSP"));
        Assert.False(Shown("GameController/Slot2/M1911"));
    }

    [Fact]
    public void CategoriesAndWeaponsStopAtTheirEnds()
    {
        Play p = new Play("Lobby");
        for (int i = 0; i < 9; i++) p.Do("send GameController ChangeWeapon true");
        Assert.Equal("AKS-74U", Text("GameController/WeaponName"));
        Assert.True(Obj("GameController/Weapons/Preview/AKS-74U").activeSelf);
        Assert.False(Obj("GameController/Weapons/Preview/XM8").activeSelf);
        p.Do("send GameController ChangeCategory true", "send GameController ChangeWeapon true", "send GameController ChangeWeapon true");
        Assert.Equal("Smoke Grenade", Text("GameController/WeaponName"));
        Assert.True(Obj("GameController/Weapons/Preview/Smoke Grenade").activeSelf);
        for (int i = 0; i < 8; i++) p.Do("send GameController ChangeCategory true");
        Assert.Equal("Snipers", Text("GameController/WeaponCategory"));
        p.Do("send GameController ChangeWeapon true", "send GameController ChangeWeapon true");
        Assert.Equal("AWP", Text("GameController/WeaponName"));
        Assert.Equal("2500", Text("GameController/WeaponValue"));
        p.Do("send GameController ChangeWeapon false", "send GameController ChangeWeapon false");
        Assert.Equal("M24", Text("GameController/WeaponName"));
    }

    [Fact]
    public void EquipNeedsTheScoreAndFillsTheCategorysSlot()
    {
        Play p = new Play("Lobby").Do("pref pwScore 200", "send GameController ChangeWeapon true");
        Assert.Equal("AK47", Text("GameController/WeaponName"));
        Assert.False(Get<Button>("GameController/Equip").interactable);
        p.Do("pref pwScore 150", "send GameController EquipWeapon");
        Assert.Equal("", ObscuredPrefs.GetString("Slot3"));
        p.Do("pref pwScore 201");
        Assert.True(Get<Button>("GameController/Equip").interactable);
        p.Do("send GameController EquipWeapon");
        Assert.Equal("AK47", ObscuredPrefs.GetString("Slot3"));
        Assert.True(Shown("GameController/Slot3/AK47"));
        Assert.False(Shown("GameController/Slot3/M16"));
        p.Do("send GameController ChangeCategory true", "send GameController EquipWeapon");
        Assert.Equal("M84 Grenade", ObscuredPrefs.GetString("Slot4"));
        Assert.True(Shown("GameController/Slot4/M84 Grenade"));
        p.Do("pref pwScore 2000", "send GameController ChangeCategory true", "send GameController ChangeWeapon true", "send GameController EquipWeapon");
        Assert.Equal("M249", ObscuredPrefs.GetString("Slot3"));
        Assert.False(Shown("GameController/Slot3/AK47"));
        p.Do("send GameController ChangeCategory true", "send GameController ChangeWeapon true", "send GameController EquipWeapon");
        Assert.Equal("M1911", ObscuredPrefs.GetString("Slot2"));
        Assert.True(Shown("GameController/Slot2/M1911"));
        Assert.False(Shown("GameController/Slot2/Colt-SSP"));
    }

    [Fact]
    public void LoadoutMenuShowsSavedSlotsAndEquipsWithTheSameRules()
    {
        Play p = new Play("Lobby");
        PlayerPrefs.SetString("Slot3", "M240");
        PlayerPrefs.SetString("Slot2", "Desert eagle");
        Stage.LoadNow("Lobby");
        p.Do("wait 0.05");
        Assert.True(Get<Image>("WeaponsOptions/Slot3/M240").enabled);
        Assert.True(Get<Image>("WeaponsOptions/Slot2/Desert eagle").enabled);
        Assert.False(Get<Image>("WeaponsOptions/Slot2/Colt-SSP").enabled);
        p.Do("pref pwScore 0", "send WeaponsOptions ChangeCategory false");
        for (int i = 0; i < 6; i++) p.Do("send WeaponsOptions ChangeCategory true");
        Assert.Equal("Snipers", Text("WeaponsOptions/WeaponCategory"));
        p.Do("send WeaponsOptions ChangeWeapon true", "send WeaponsOptions ChangeWeapon true");
        Assert.Equal("AWP", Text("WeaponsOptions/WeaponName"));
        Assert.False(Get<Button>("WeaponsOptions/Equip").interactable);
        p.Do("send WeaponsOptions EquipWeapon", "pref pwScore 2600", "send WeaponsOptions EquipWeapon");
        Assert.True(Get<Button>("WeaponsOptions/Equip").interactable);
        Assert.Equal("AWP", ObscuredPrefs.GetString("Slot3"));
        Assert.True(Get<Image>("WeaponsOptions/Slot3/AWP").enabled);
        Assert.False(Get<Image>("WeaponsOptions/Slot3/M240").enabled);
        for (int i = 0; i < 5; i++) p.Do("send WeaponsOptions ChangeCategory false");
        p.Do("send WeaponsOptions ChangeWeapon true", "send WeaponsOptions EquipWeapon");
        Assert.Equal("Smoke Grenade", ObscuredPrefs.GetString("Slot4"));
        Assert.True(Get<Image>("WeaponsOptions/Slot4/Smoke Grenade").enabled);
    }
}
