// Pending declarations for the map group (issue 12): members of other groups' first-commit classes that
// the map/quest/endless files call, until those files land. Signatures with trivial bodies; the
// coordinator drops each one when the real type lands.
using System;
using System.Collections.Generic;
using UnityEngine;

// start (issue 7)
public class ServerBaseWin : BaseWin
{
    public virtual bool InitUserData() { return UserAccount.Instance.IsRegisted; }
    public override void OnEnable() { base.OnEnable(); InitUserData(); }
    public virtual void RegistSuccess() { }
}
public class DialogUIControl : BaseWin
{
    public Transform ShowConnectFail(string Tip1, Action _OnOkCallback = null) { return null; }
    public Transform ShowTipDialog(string Title, string Tip1, string ok, string close, Action _OnOkCallback = null, Action _OnCloseCallback = null) { return null; }
    public Transform ShowGuiZe(string showname) { return null; }
}
public class Loading : BaseWin { public void ApplicationLoadLevel(SceneName sceneName) { } }
public class GameUIControler : BaseWin { public static void SetTitle(string title = "") { } }
// shop (issue 10)
public class GiftControler
{
    public static GiftControler Instance = new GiftControler();
    public void ShowGiftDialog(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null) { }
}
public class Gift : BaseWin { public virtual Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null) { return null; } }
public class ShopBoxItem : MonoBehaviour { public virtual void InitData(ShopData shopData, Action buyCallback = null, Action closeCallback = null) { } }
// heroes (issue 8)
public class FightingControler { public static int GetAllFighting() { return 0; } }
// battle (issue 13)
public class BattleScene : MonoBehaviour { public static BattleScene Instance; public Quest quest; }
public class Quest : MonoBehaviour { public QuestObjective objectives; public QuestObjective objectives_stage; }
public class QuestObjective : MonoBehaviour { }
public class QuestObjective_EndLess : QuestObjective { public int currStage; public int score; }
public class QuestObjective_StageForEndless : QuestObjective { public int baselevel; }
public class LevelManager : MonoBehaviour { public enum Type { FinalBoss } }
public class BattleUIController : MonoBehaviour { public static BattleUIController Instance; public Camera uiCamera; }
// results (issue 14)
public class LootFragmentUI : MonoBehaviour
{
    public void Show(int heroFragment, int heroNum, int weaponFragment, int weaponNum, int lotteryNum, List<int> goldNums = null) { }
}
