// Pending declarations for the daily group (issue 11): the members of other groups' types (first-commit
// classes still outside the build) that the daily/VIP/mail/slot files call. Signatures only, trivial
// bodies. The coordinator drops each one when the real type lands.
using UnityEngine;

// start (issue 7)
public class DialogBean : MonoBehaviour
{
    public Transform root;
    public virtual Transform Show() { gameObject.SetActive(true); return transform; }
    public virtual void OnCloseClick() { gameObject.SetActive(false); }
    public virtual void OnOkClick() { gameObject.SetActive(false); }
}
public class DialogUIControl : BaseWin
{
    public int showSize = 0;
    public Transform ShowDailyAward(bool now = true) { return null; }
    public static void ShowBuyGemsDialog(bool showDialog, int gold, int gem, System.Action _buyCallback = null) { }
    public void ShowBuyFail(string title, string content) { }
    public Transform ShowGetLottery() { return null; }
    public Transform ShowWheelGet(SlotData itemData) { return null; }
}
public class ServerBaseWin : BaseWin
{
    public virtual bool InitUserData() { return UserAccount.Instance.IsRegisted; }
    public override void OnEnable() { base.OnEnable(); InitUserData(); }
    public virtual void RegistSuccess() { }
}
public class GameUIControler : BaseWin
{
    public static GameUIControler m_pIns;
    public static void SetTitle(string title = "") { }
    public void InvokeOpenVIP() { }
    public void CloseAllHudToMain() { }
}
public class HudButton : MonoBehaviour { public bool lockFlag { get { return false; } } }

// map (issue 12)
public class QuestUIControler : BaseWin { public virtual void InitData(LevelData levelData) { } }

// battle (issue 13)
public class BattleScene : MonoBehaviour { public static BattleScene Instance; }
public class Weapon : MonoBehaviour { public virtual void updateUI(WeaponSimpleData _weaponData, WeaponUpgrades _weaponUpgrades = null) { } }

// weapons (issue 9)
public class WeaponControler
{
    public static WeaponControler Instance = new WeaponControler();
    public WeaponUpgrades GetOwnMaxWeaponOtherData(int weaponID, bool max = true) { return new WeaponUpgrades(); }
}
