// Pending declarations for the weapons group (issue 9): the members of other groups' types that the weapon
// files call (battle: BattleScene, Hero, BattleUIController, WeaponButton, MockFights, Weapon, Weapon_Hero;
// start: GameUIControler, DialogBean, DialogUIControl; heroes: TeamUIControler; map: QuestUIControler,
// QuestTJLUIControler; shop: GiftControler, Gift). Signatures only, trivial bodies. The coordinator drops
// each one when the real type lands.
using System;
using UnityEngine;

public class BattleScene : MonoBehaviour
{
    public static BattleScene Instance;
    public int LootWeaponID;
    public Hero GetHero() { return null; }
}
public class Hero : MonoBehaviour
{
    public HeroState heroState;
    public BattleWeapon[] weapons;
    public WeaponData currWeaponData;
    public int weaponIndex;
    public int lastGun;
    public void UpdateWeapon(WeaponData weaponData = null, bool sound = true, bool forceRefresh = false) { }
}
public class BattleUIController : MonoBehaviour
{
    public static BattleUIController Instance;
    public WeaponButton[] attackButtons;
}
public class WeaponButton : MonoBehaviour
{
    public WeaponData wd = null;
    public int Fighting = 0;
}
public class MockFights : MonoBehaviour { public static MockFights Instance; }
public class Weapon : MonoBehaviour
{
    public virtual void updateUI(WeaponSimpleData _weaponData, WeaponUpgrades _weaponUpgrades = null) { }
}
public class Weapon_Hero : Weapon { public HeroData heroData; }

public class GameUIControler : MonoBehaviour
{
    public static GameUIControler m_pIns;
    public float hudButtonTime;
    public void InvokeOpenJueJin() { }
    public void InvokeOpenShopFragment() { }
    public void InvokeOpenShopWeapon() { }
    public void CloseAllHudToMain() { }
}
public class DialogBean : MonoBehaviour
{
    public Transform root;
    public virtual void OnOkClick() { }
}
public class DialogUIControl : BaseWin
{
    public Transform ShowInheritWarn(int baseWeaponId, int inheritWeaponId, Action _OnOkCallback = null) { return null; }
    public static void ShowBuyGemsDialog(bool showDialog, int gold, int gem, Action _buyCallback = null) { }
    public Transform ShowWeaponStarSuccess(int id, HeroData heroData = null) { return null; }
}

public class TeamUIControler : BaseWin { public bool closeFlag = false; }
public class QuestUIControler : BaseWin { public virtual void InitData(LevelData levelData) { } }
public class QuestTJLUIControler : BaseWin { public void InitData(int levelID, int _Degree = -1) { } }
public class GiftControler
{
    public static GiftControler Instance = new GiftControler();
    public void ShowGiftDialog(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null) { }
}
public class Gift : BaseWin
{
    public virtual Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null) { return null; }
}
