// Stand-in for the company's billing SDK (PGIAPManager): carrier type, approval switches and the buy calls.
// A purchase opens the loading mask (LoadingMaskPanel) while it is under way, as the SDK's Unity side does.
// Nothing is ever paid here: every purchase answers unpaid through the game's failure callback and
// OnBillingFinished(item, false, ...). Only a test's own call, SetPaidForTest, lets one purchase succeed.
using System.Collections.Generic;

public class PGIAPManager
{
    /// <summary>运营商/平台类型 (NONE: 无运营商计费的安卓包)</summary>
    public enum Mobile_Type
    {
        NONE = 0,
        DX,
        IOS,
    }

    public enum AlbumApprovalState
    {
        NotApproved = 0,
        Approved = 1,
    }

    public static PGIAPManager sharedInstance = new PGIAPManager();

    public static event EventResultWithPayItem OnBillingStart;
    public static event EventResultWithPayItemResult OnBillingFinished;
    public static event EventResultForLogin loginCallBack;

    public Mobile_Type MobileType = Mobile_Type.NONE;
    /// <summary>启动时显示Logo（只显示一次，游戏显示后置为false）</summary>
    public bool ShowLogo = true;
    /// <summary>审核开关：1为开</summary>
    public int ShowOpenGift = 0;
    public int SuperShowOpenGift = 0;
    public int Declaration = 0;
    public int ActiveDeclaration = (int)AlbumApprovalState.Approved;
    public int GiftBoxClilider = 1;
    /// <summary>发测试数据（免费道具）：关</summary>
    public bool GiveTestData = false;

    readonly List<int> paidForTest = new List<int>();

    /// <summary>For tests only: the next purchase of this buy id is answered as paid.</summary>
    public void SetPaidForTest(int buyId)
    {
        paidForTest.Add(buyId);
    }

    public void BuyItemTrigger(int id, EventResultWithPayItem success, EventResultWithPayItem failed)
    {
        BuyData item = DataManager.GetBuyDataByID(id);
        if (item == null)
        {
            item = new BuyData();
            item.Id = id;
        }
        HudManager.Instance.OpenHud(HudType.LoadingMask);
        if (OnBillingStart != null) OnBillingStart(item);

        bool paid = paidForTest.Remove(id);
        if (OnBillingFinished != null) OnBillingFinished(item, paid, paid ? string.Empty : "not paid");
        if (paid)
        {
            if (success != null) success(item);
        }
        else if (failed != null)
        {
            failed(item);
        }
    }

    /// <summary>恢复购买：从未付款，没有可恢复的项目</summary>
    public void Restore(IAPResult.EventResultWithPayItem success, IAPResult.EventResultWithPayItem failed)
    {
        if (failed != null) failed(null);
    }

    /// <summary>游客登录：本地游客账号，总是成功</summary>
    public void Login()
    {
        if (loginCallBack != null) loginCallBack(true);
    }
}
