// Pending declarations for the heroes group (issue 8): the members of other groups' first-commit classes
// that the hero files call, until those files land. Signatures only, trivial bodies.
// The coordinator drops each one when the real type lands.
using System;
using System.Collections.Generic;
using UnityEngine;

// start (issue 7)
public class GameUIControler : BaseWin
{
    public static GameUIControler m_pIns;
    public bool mShowPartnerGift;
    public bool mShowHeroGift;
    void Awake() { m_pIns = this; }
    public static void SetTitle(string title = "") { }
    public void InvokeOpenShopFragment() { }
    public void CloseAllHudToMain() { }
}
public class DialogUIControl : BaseWin
{
    public int showSize = 0;
    public static void ShowBuyGemsDialog(bool showDialog, int gold, int gem, Action _buyCallback = null) { }
    public Transform ShowBuyFail(string titleText, string Tip1) { return null; }
    public Transform ShowWeaponStarSuccess(int id, HeroData heroData = null) { return null; }
    public Transform ShowHeroStarSuccess(int id) { return null; }
    public Transform ShowGetHero(int id, Action _CloseCallback = null) { return null; }
}
public class DialogBean : MonoBehaviour
{
    public Transform root;
    public virtual void OnCloseClick() { }
}

// battle (issue 13)
public class Hero : MonoBehaviour
{
    public HeroData heroData;
    public Animator animator;
    public Transform footEffectpos;
    public void AddHitEffect(string path, Transform pos) { }
}
public class Weapon : MonoBehaviour
{
    public virtual void updateUI(WeaponSimpleData _weaponData, WeaponUpgrades _weaponUpgrades = null) { }
}
public class Weapon_Hero : Weapon
{
    public HeroData heroData;
    public void ShowSkin(int which) { }
}

// weapons (issue 9)
public class WeaponControler
{
    public static WeaponControler Instance = new WeaponControler();
    public List<WeaponData> GetAllWeaponDataShouldShow() { return new List<WeaponData>(); }
    public void RemoveHeroWeaponEquip(int weaponId) { }
    public bool WeaponStarPrompt(int weaponId) { return false; }
    public bool WeaponLevelPrompt(int weaponId) { return false; }
    public int GetCurDisplayFinalDamage(WeaponData weaponData, WeaponStarData weaponStarData, WeaponUpgrades weaponUpgrades, bool isGoldWeapon = false) { return 0; }
    public int GetCurDisplayFinalOveall(int weaponID, bool isMax = true, bool isGoldWeapon = false) { return 0; }
    public WeaponStarUpgrades GetWeaponStarUpgradesData(int weaponID) { return null; }
    public WeaponStarData GetWeaponStarData(int weaponID) { return null; }
    public WeaponUpgrades GetOwnMaxWeaponOtherData(int weaponID, bool max = true) { return null; }
    public int GetWeaponUpgradeTopId(int weaponId) { return 0; }
    public bool IsGoldWeapon(int weaponId) { return false; }
}
public class WeaponItemScript_PanelHero : MonoBehaviour
{
    public int weaponBaseId;
    public void Init(WeaponData _weaponData, int index, HeroData heroData) { }
}
public class PanelGetWeaponControler : BaseWin
{
    public void InitUI(WeaponData weaponData, HeroData heroData = null) { }
}

// shop (issue 10)
public class GiftControler
{
    public static GiftControler Instance = new GiftControler();
    public List<GiftData> ShowHeroNotBuy(int heroType = -1) { return new List<GiftData>(); }
    public GiftData ShowHeroGift(int heroType = -1, Action _sucessCallback = null, Action _closeCallback = null) { return null; }
    public void ShowGiftDialog(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null) { }
    public void ShowExpGift() { }
}
public class Gift : BaseWin
{
    public virtual Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null) { return null; }
}

// map (issue 12)
public class QuestUIControler : BaseWin { public virtual void InitData(LevelData levelData) { } }
public class QuestTJLUIControler : BaseWin { public void InitData(int levelID, int _Degree = -1) { } }
