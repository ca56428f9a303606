/*
 * Fills the reel from the Slot table and shows prices, refreshing them while the panel is enabled.
 * A click checks gems, pays or records the free use, then rolls once or ten times through
 * RollSlot. RollSlot draws a weighted result, grants that prize and stores the index in Result.
 * The reel then scrolls to the last result and lists every prize won.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 老虎机（PanelSlot）：单抽到点免费（之后 SlotControler.FreeSlotOneTime 秒倒计时），否则 OneSlotGem 钻石；十连抽 TenSlotGem 钻石。
/// 转轮上是 Slot 表的奖品，按表中权重摇出，转轮停在摇出的奖品上，奖品入账。
/// </summary>
public class SlotUIControler : BaseWin
{
    public Slot slot;
    public int round = 3;
    public UILabel oneSlotPrice;
    public UILabel tenSlotPrice;
    public UILabel resultText;

    public override void Init()
    {
        base.Init();
        FillSlot(slot);
    }

    // 转轮上放 Slot 表的奖品
    public static void FillSlot(Slot _slot)
    {
        // Clearing first keeps repeated fills from duplicating entries.
        _slot.m_SlotData.Clear();
        foreach (SlotData data in DataManager.SlotDatas.Objects)
        {
            SlotItem item = new SlotItem();
            item.id = data.Id;
            item.Probability = data.Probability;
            _slot.m_SlotData.Add(item);
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // The listener is added on enable and removed on disable, so a hidden or destroyed panel
        // stops receiving price refreshes.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshPrice);
        RefreshPrice();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshPrice);
    }

    void RefreshPrice()
    {
        // A price of 0 marks the free single spin.
        oneSlotPrice.text = SlotControler.OneSlotGem == 0 ? "免费" : SlotControler.OneSlotGem.ToString();
        tenSlotPrice.text = SlotControler.TenSlotGem.ToString();
    }

    public void OnOneSlotClick()
    {
        int gem = SlotControler.OneSlotGem;
        // Checks gems only, since the gold part is 0. A missing gem balance opens the buy dialog
        // instead.
        if (!Util.CanBuy(0, gem))
        {
            DialogUIControl.ShowBuyGemsDialog(true, 0, gem);
            return;
        }
        if (gem == 0)
        {
            int count = GameRunningData.LoadData(Pref_Key.OneSlotCount.ToString(), 0) + 1;
            GameRunningData.SaveData(Pref_Key.OneSlotCount.ToString(), count);
            // Records the free use and stores the current server time in seconds, which
            // SlotControler can use for its next free countdown.
            GameRunningData.SaveData(Pref_Key.FreeSlot_One_New.ToString(), ServerTime.Instance.GetTime().currenttimemillis() / 1000);
            CollectInfoManager.Slot_FreeSlotComplete(count.ToString());
        }
        else
        {
            Util.GetGoldAndGem(0, -gem);
            CollectInfoManager.Slot_SlotComplete("1");
        }
        Roll(1);
        // Broadcasting makes RefreshPrice and any other listener pick up the new free or paid
        // state.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());
    }

    public void OnTenSlotClick()
    {
        if (!Util.CanBuy(0, SlotControler.TenSlotGem))
        {
            DialogUIControl.ShowBuyGemsDialog(true, 0, SlotControler.TenSlotGem);
            return;
        }
        Util.GetGoldAndGem(0, -SlotControler.TenSlotGem);
        CollectInfoManager.Slot_SlotComplete("10");
        Roll(10);
    }

    // 摇 times 次并给奖品；转轮停在最后一次的结果上
    void Roll(int times)
    {
        // Builds text like "A x1,B x2", with commas only between entries.
        string text = string.Empty;
        for (int i = 0; i < times; i++)
        {
            SlotData data = RollSlot(slot);
            text += (i == 0 ? string.Empty : ",") + data.Text + "x" + data.Amount;
        }
        // Only the last roll's Result positions the reel. Earlier rolls show up in the text alone.
        slot.StartScroll(slot.Result, round);
        resultText.text = text;
    }

    // 按权重选出转轮上的一格（Result），给出它的奖品
    public static SlotData RollSlot(Slot _slot)
    {
        float total = 0;
        foreach (SlotItem item in _slot.m_SlotData)
            total += item.Probability;
        // Example: weights 1 and 3 give a total of 4. A value of 2.5 leaves 1.5 after the first
        // item and -1.5 after the second, so index 1 is chosen.
        float value = Random.Range(0f, total);
        // Starting at the last index covers a value that never drops below zero, such as one equal
        // to the total.
        _slot.Result = _slot.m_SlotData.Count - 1;
        for (int i = 0; i < _slot.m_SlotData.Count; i++)
        {
            value -= _slot.m_SlotData[i].Probability;
            if (value < 0)
            {
                _slot.Result = i;
                break;
            }
        }
        SlotData data = DataManager.SlotDatas.GetObject(_slot.m_SlotData[_slot.Result].id);
        // The prize is granted here, so every caller of RollSlot gives a reward.
        Util.GetItem(data, true);
        return data;
    }
}
