/*
 * Tests window, sound and pool behaviour against a scripted engine, with each test starting from
 * Fresh. Fresh resets the engine, the preferences and the mute flag, and it registers the prefab
 * builders that OpenHud instantiates by resource path. Each test then opens, broadcasts, plays or
 * borrows something and steps or runs the engine clock before it asserts. Closed or cleared
 * objects are checked after Engine.Step, using Unity's overloaded equality, so a destroyed object
 * compares equal to null.
 */
using Broadcast;
using UnityEngine;
using Xunit;

public class HudTests
{
    /// <summary>
    /// Engine, preferences, audio and the window registry are static, so every test calls this
    /// first to drop what an earlier test left behind.
    /// </summary>
    static void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        AudioManager.MuteFlag = false;
        // 主机的预制：根节点上是界面脚本和 HudBase（层级、关闭方式在 HudBase 上声明）
        Engine.Prefabs["Hud/PanelTouSu"] = go =>
        {
            go.AddComponent<MainTouSu>();
            go.AddComponent<HudBase>();
            // The Text1 child is the label that opening the panel fills with
            // GlobalText.TousuText1, which the tests read back.
            new GameObject("Text1", typeof(UILabel)).transform.SetParent(go.transform, false);
        };
        Engine.Prefabs["Hud/LoadingMask"] = go =>
        {
            go.AddComponent<LoadingMaskPanel>();
            HudBase hud = go.AddComponent<HudBase>();
            // Because the mask hides rather than destroys on close, GetHud keeps returning the
            // same instance after it closes while GetOpenHud returns null.
            hud.LevelType = HudLevelType.DialogUI;
            hud.DestroyType = HudDestroyType.Hide;
        };
    }

    [Fact]
    public void TouSuPanelOpensInitialisedAndIsDestroyedWhenItClosesItself()
    {
        Fresh();
        HudBase hud = HudManager.Instance.OpenHud(HudType.PanelTouSu);
        Assert.IsType<MainTouSu>(hud.BaseWin);
        Assert.Equal(GlobalText.TousuText1, hud.transform.Find("Text1").GetComponent<UILabel>().text);
        Assert.Same(hud, HudManager.Instance.GetOpenHud(HudType.PanelTouSu));

        // With the default HudBase settings a self-close destroys the panel, but the destroy is
        // only seen after the engine steps.
        hud.BaseWin.CloseOwn();
        Engine.Step();
        Assert.True(hud == null);
        Assert.Null(HudManager.Instance.GetHud(HudType.PanelTouSu));
    }

    [Fact]
    public void LoadingMaskListensWhileShownAndIsHiddenWhenTheRequestFinishes()
    {
        Fresh();
        HudBase mask = HudManager.Instance.OpenHud(HudType.LoadingMask);
        // Broadcasting REQUEST_FINISH while the mask is shown closes it, and with DestroyType.Hide
        // that leaves the object inactive.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQUEST_FINISH.ToString());
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.LoadingMask));
        Assert.Same(mask, HudManager.Instance.GetHud(HudType.LoadingMask));
        Assert.False(mask.gameObject.activeInHierarchy);

        // 隐藏后不再监听；再打开是同一个窗口，又开始监听
        Debug.Logged.Clear();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQUEST_FINISH.ToString());
        Assert.Empty(Debug.Logged);
        // Reopening a hidden window returns the existing instance instead of building a new one.
        Assert.Same(mask, HudManager.Instance.OpenHud(HudType.LoadingMask));
        Assert.True(mask.gameObject.activeInHierarchy);
        // A purchase trigger also ends the pending request and hides the mask.
        PGIAPManager.sharedInstance.BuyItemTrigger(12, null, null);
        Assert.False(mask.gameObject.activeInHierarchy);

        // 请求一直没有回来：几秒后不再挡住界面
        HudManager.Instance.OpenHud(HudType.LoadingMask);
        // With no reply at all, seven seconds of engine time are enough for the mask to hide
        // itself.
        Engine.Run(7f);
        Assert.False(mask.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AScreenClosesTheOtherScreenAndClosingItGoesBackToTheLastOne()
    {
        Fresh();
        // Using += appends a second builder, so the mask is first set up as a dialog and then
        // switched to the UI level. This makes it a screen that replaces the panel passed as the
        // third argument of OpenHud.
        Engine.Prefabs["Hud/LoadingMask"] += go => go.GetComponent<HudBase>().LevelType = HudLevelType.UI;
        HudBase first = HudManager.Instance.OpenHud(HudType.PanelTouSu);
        HudBase mask = HudManager.Instance.OpenHud(HudType.LoadingMask, false, HudType.PanelTouSu);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelTouSu));
        Assert.Same(mask, HudManager.Instance.GetTopLayerHud(false));

        mask.BaseWin.CloseOwn();
        Engine.Step();
        // The replaced panel was destroyed, so the screen that comes back after the mask closes is
        // a new instance that is initialised again.
        Assert.True(first == null);
        HudBase back = HudManager.Instance.GetTopLayerHud(false);
        Assert.Equal(HudType.PanelTouSu, back.HudType);
        Assert.Equal(GlobalText.TousuText1, back.transform.Find("Text1").GetComponent<UILabel>().text);
    }

    [Fact]
    public void SoundSwitchOffSilencesSoundsAndARepeatWithinTheIntervalIsSkipped()
    {
        Fresh();
        // The second AudioSource on the manager is the one that plays sound effects.
        AudioSource sounds = AudioManager.Instance.GetComponents<AudioSource>()[1];
        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.5f);
        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.5f);
        Engine.Run(0.6f);
        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.5f);
        // The two plays made back to back count once, because the 0.5 s interval rejects the
        // repeat. The play after 0.6 s is accepted, giving 2.
        Assert.Equal(2, sounds.played.Count);

        // Volume 0 is stored in GameRunningData and silences later sounds; Fresh does not reset
        // it, so it is restored to 1 at the end.
        AudioManager.Instance.UpdateSoundVolum(0f);
        AudioManager.PlaySound(AudioManager.BackFilePath);
        Assert.Equal(2, sounds.played.Count);
        Assert.Equal(0f, GameRunningData.Instance.soundVolume);
        AudioManager.Instance.UpdateSoundVolum(1f);
    }

    [Fact]
    public void PoolLendsAReturnedObjectAgainAndClearDestroysTheIdleOnes()
    {
        Fresh();
        // The pooled prefab needs no components, so its builder is empty.
        Engine.Prefabs["Prefab/UI/WinLight"] = go => { };
        GameObject a = PoolManager.Instance.BorrowResource(PoolManager.WinLightFilePath);
        GameObject b = PoolManager.Instance.BorrowResource(PoolManager.WinLightFilePath);
        PoolManager.Instance.ReturnResource(PoolManager.WinLightFilePath, a);
        Assert.False(a.activeSelf);
        // GetShowingCount counts objects still lent out, which here is only b.
        Assert.Equal(1, PoolManager.Instance.GetShowingCount(PoolManager.WinLightFilePath));
        Assert.Same(a, PoolManager.Instance.BorrowResource(PoolManager.WinLightFilePath));
        Assert.True(a.activeInHierarchy);

        PoolManager.Instance.ReturnResource(PoolManager.WinLightFilePath, b);
        // Clear destroys only the idle objects: b was returned and goes, while a is still borrowed
        // and survives.
        PoolManager.Instance.Clear();
        Engine.Step();
        Assert.True(b == null);
        Assert.True(a != null);
    }
}
