// Pending declarations for the start group (issue 7): the members of other groups' types that the start and
// main-hub files call, signatures with trivial bodies. The coordinator drops each one when the real type lands.
using System;
using System.Collections.Generic;
using UnityEngine;
// shop (issue 10): Gift and GiftControler stand in _pending_battle.cs
public class PanelShopControler : BaseWin { public MainButton[] mainTabBtn; }
public class DialogUIBuyControl : DialogBean { public Transform ShowBuyGemsDialogNoXINSHOU(bool showDialog, BuyData _buydata, Action _buyCallback = null) { return transform; } }

// daily (issue 11)
public class DailyAwardsUIControler : BaseWin { public static bool CanReceive(int vipId) { return false; } }
public class DailyAwardsUI : MonoBehaviour { public void Init(DailyAwardsData _slotData = null, DailyAwardsUIControler _DailyAwardsUIControler = null, int _vipId = 0) { } }
public class DialogDailyAward : DialogBean { public bool now = true; public void RefreshUI() { } }
public class DialogWheelGet : DialogBean { public void Show(SlotData itemData) { } }

// map (issue 12)
public class MapTJLUIControler : BaseWin { public MainButton[] mainButs; }
