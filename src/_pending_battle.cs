// Pending declarations for the battle group (issue 13): the members the battle files call of first-commit
// classes that do not compile yet (guide: issue 15; gifts: issue 10; battle results: issue 14; the Level
// scene's controller: issue 7). Signatures only, trivial bodies; the
// coordinator drops each one when the real type lands.
using System.Collections.Generic;
using UnityEngine;

public class GuideUIControler : BaseWin
{
    public GuideData currGuide;
    public List<GuideData> currZoneGuides;
    public static bool IsGuideProcess() { return false; }
    public static bool IsGuiding() { return false; }
    public bool StartGuideZoneByID(int ZoneID) { return false; }
}

public class Gift : BaseWin
{
    public virtual Transform Show(GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null) { return transform; }
}

// 没有复活礼包时：放弃复活
public class GiftControler
{
    public static GiftControler Instance = new GiftControler();
    public void ShowFuHuoGift(System.Action _sucessCallback = null, System.Action _closeCallback = null) { if (_closeCallback != null) _closeCallback(); }
    public bool ShowGiftWhenOpen() { return false; }
    public void GetGiftTip(int needGold, System.Action _sucessCallback = null, System.Action _closeCallback = null) { }
    public List<GiftData> ShowHeroNotBuy(int heroType = -1) { return new List<GiftData>(); }
    public GiftData ShowHeroGift(int heroType = -1, System.Action _sucessCallback = null, System.Action _closeCallback = null) { return null; }
    public void ShowGiftDialog(GiftData giftData, System.Action _sucessCallback = null, System.Action _closeCallback = null) { }
    public void ShowExpGift() { }
}

public class BattleStatsPanelController : BaseWin
{
    public void Show() { }
}
