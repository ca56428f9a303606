/*
 * Reads the remaining spins and lottery tickets from saved data and shows them. A spin needs both.
 * It decrements both, rolls the wheel through SlotUIControler.RollSlot (which also grants the
 * prize), counts the daily task, refreshes the labels and opens the prize dialog.
 */
using UnityEngine;

/// <summary>
/// 幸运转盘（PanelBig_Wheel）：每转一次用一张抽奖券（关卡掉落），每天最多 5 次（每日刷新时重置）；
/// 奖品按 Slot 表的权重转出并入账，计入每日任务“转大转盘”。
/// </summary>
public class BigWheelUIControler : BaseWin
{
    public Slot wheel;
    public UILabel timesText;
    public UILabel lotteryText;

    public override void Init()
    {
        base.Init();
        // Fills the wheel with the Slot table entries. HudManager calls Init after the first
        // OnEnable, so RefreshData runs before the wheel is filled.
        SlotUIControler.FillSlot(wheel);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        RefreshData();
    }

    void RefreshData()
    {
        // Formats the remaining spins against the fixed maximum of 5.
        timesText.text = string.Format(GlobalText.LevelText, GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0), 5);
        lotteryText.text = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 0).ToString();
    }

    public void OnSpinClick()
    {
        int times = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        int lottery = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 0);
        // Spins are checked before tickets. With both at 0, only the daily-limit tip appears.
        if (times <= 0)
        {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.BigWheelMax);
            return;
        }
        if (lottery <= 0)
        {
            (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowGetLottery();
            return;
        }
        // Both counters are saved before the roll, so the prize is granted with the spin already
        // spent.
        GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), times - 1);
        GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), lottery - 1);
        SlotData data = SlotUIControler.RollSlot(wheel);
        MedalControler.RefreshCountDailyTask((int)DailyData_Type.BigWheel, 1);
        RefreshData();
        (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowWheelGet(data);
    }
}
