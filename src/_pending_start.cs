// Pending declarations for the start group (issue 7): the members of other groups' types that the start and
// main-hub files call, signatures with trivial bodies. The coordinator drops each one when the real type lands.
using System;
using System.Collections.Generic;
using UnityEngine;

// battle (issue 13)
public class BattleScene : MonoBehaviour { public static BattleScene Instance { get { return null; } } }
public class Weapon : MonoBehaviour { public virtual void updateUI(WeaponSimpleData _weaponData, WeaponUpgrades _weaponUpgrades = null) { } }
public class Loot_Weapon : MonoBehaviour { public int weaponId; }

// heroes (issue 8)
public class FightingControler
{
    public static int GetAllFighting() { return 0; }
    public static void ShowChangeDialog() { }
}
public class PanelHeroSelControler : BaseWin { public void InitHeros(int heroType) { } }
public class PanelRoleController : BaseWin { public void InitData(HeroData heroData, bool isOnClickRole = true) { } }
public class DialogStarSuccess : DialogBean { public void Show(bool isWeapon, bool get, int id, bool autoClose = true, Action _CloseCallback = null, HeroData heroData = null) { } }

// weapons (issue 9)
public class WeaponControler
{
    public static WeaponControler Instance = new WeaponControler();
    public bool GetEquipedPrompt_Level() { return false; }
    public bool GetEquipedPrompt_Star() { return false; }
    public void RemoveVipWeaponOwn(int weaponId) { }
    public int GetCurDisplayFinalOveall(int weaponID, bool isMax = true, bool isGoldWeapon = false) { return 0; }
}
public class PanelWeaponSelControler : BaseWin { public MainButton allButton; }
public class DialogInherit : DialogBean { public void ShowInheritWarn(int baseWeaponId, int inheritWeaponId, Action _OnOkCallback = null) { } }

// shop (issue 10)
public class GiftControler
{
    public static GiftControler Instance = new GiftControler();
    public bool ShowGiftWhenOpen() { return false; }
    public void GetGiftTip(int needGold, Action _sucessCallback = null, Action _closeCallback = null) { }
}
public class Gift : BaseWin { public virtual Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null) { return transform; } }
public class PanelShopControler : BaseWin { public MainButton[] mainTabBtn; }
public class DialogUIBuyControl : DialogBean { public Transform ShowBuyGemsDialogNoXINSHOU(bool showDialog, BuyData _buydata, Action _buyCallback = null) { return transform; } }

// daily (issue 11)
public class DailyAwardsUIControler : BaseWin { public static bool CanReceive(int vipId) { return false; } }
public class DailyAwardsUI : MonoBehaviour { public void Init(DailyAwardsData _slotData = null, DailyAwardsUIControler _DailyAwardsUIControler = null, int _vipId = 0) { } }
public class DialogDailyAward : DialogBean { public bool now = true; public void RefreshUI() { } }
public class DialogWheelGet : DialogBean { public void Show(SlotData itemData) { } }

// map (issue 12)
public class MapTJLUIControler : BaseWin { public MainButton[] mainButs; }
