// Pending declarations for the shop group (issue 10): the members of other groups' first-commit classes
// (still outside the build) that the shop and gift files call. Signatures only, trivial bodies.
// The coordinator drops each one when the real type lands.
using UnityEngine;

// start (issue 7)
public class DialogBean : MonoBehaviour
{
    public Transform root;
    public virtual Transform Show() { return transform; }
    public virtual void OnCloseClick() { }
    public virtual void OnOkClick() { }
}
public class DialogUIControl : BaseWin
{
    public static int currMaxDepth;
    public Transform ShowBuyFail(string titleText, string Tip1) { return null; }
    public static void ShowBuyGemsDialog(bool showDialog, int gold, int gem, System.Action _buyCallback = null) { }
}
public class GameUIControler : BaseWin
{
    public static GameUIControler m_pIns;
    public bool guideFlag;
    public float hudButtonTime;
    public void InvokeOpenShopGem() { }
    public void InvokeOpenShopFragment() { }
}

// battle (issue 13)
public class BattleScene : MonoBehaviour
{
    public const int LEVEL_TYPE_BOSS = LevelData.TYPE_BOSS_ASSIGN;
    public static BattleScene Instance { get { return null; } }
    public LevelData levelData;
    public int heroDieTime = 0;
    public void CallbackBuyRseurrectionFailed(BuyData _item) { }
    public void CallbackBuyRseurrectionSuccess(BuyData _item) { }
}
public class Weapon : MonoBehaviour
{
    public virtual void updateUI(WeaponSimpleData _weaponData, WeaponUpgrades _weaponUpgrades = null) { }
}

// weapons (issue 9)
public class WeaponControler
{
    public static WeaponControler Instance = new WeaponControler();
    public int GetCurDisplayFinalOveall(int weaponID, bool isMax = true, bool isGoldWeapon = false) { return 0; }
}
