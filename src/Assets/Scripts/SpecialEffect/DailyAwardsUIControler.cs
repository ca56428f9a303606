/*
 * Daily-award window that tracks, per VIP id, whether today's award was claimed, in a dictionary
 * saved under one preference key. Id 0 is always eligible. Other ids are eligible while
 * VipControler reports days left for them. UpdateData recomputes the claim state, the button label
 * and the red-dot prompts whenever the window opens, group 7 is clicked or a login succeeds.
 * Claiming goes through a login: the click starts it, and LoginCallBack grants the award.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class DailyAwardsUIControler : BaseWin {

	public int currVIPID;
	public UILabel ReceiveButton;
	public Transform dailyAwardBoxUIGrid;
	public GameObject[] prompts;
	
    /// <summary>
    /// True once the award for currVIPID has been claimed.
    /// </summary>
    bool _hasReceived = false;
	/// <summary>
	/// True when currVIPID is id 0 or its VIP still has days left.
	/// </summary>
	bool _canReceive = false;
	
	void Awake() {
		currVIPID = 0;
	}
	
	// Use this for initialization
	public override void OnEnable() {
		base.OnEnable();
		MainButton.OnGroupButtonClick += OnButtonClick;
		PGIAPManager.loginCallBack += LoginCallBack;

		UpdateData();
	}
	
	public override void OnDisable() {
		base.OnDisable();
		MainButton.OnGroupButtonClick -= OnButtonClick;
		PGIAPManager.loginCallBack -= LoginCallBack;
	}
	
	public void UpdateData() {		
        Dictionary<int, bool> daily_awards = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
        if (daily_awards == null)
            daily_awards = new Dictionary<int, bool>();
        _hasReceived = false;
        // A missing id leaves _hasReceived false and is saved as unclaimed.
        if (!daily_awards.TryGetValue(currVIPID, out _hasReceived))
        {
            daily_awards[currVIPID] = _hasReceived;
            GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), daily_awards);
        }
		
		if( currVIPID == 0 ) {
			_canReceive = true;
		} else {
			_canReceive = VipControler.Instance.GetVIPLeft( (VIPFLAG)currVIPID ) > 0;	
		}
		
		// The label differs between claimed and unclaimed only while eligible; ineligible ids get
		// a third label.
		if( _canReceive ) {
			ReceiveButton.text = _hasReceived ? "明日领取" : "签到领取";
		} else {
			ReceiveButton.text = "领取奖励";
		}
		
		InitData();
		RefreshPrompts();
	}
	IEnumerator curr;
	public void InitData() {
		// Stops the previous InitDailyReward run, so only one is ever active.
		if(curr!=null)StopCoroutine(curr);
		curr = InitDailyReward();
		StartCoroutine(curr);
	}
	
	public void RefreshPrompts () {
		// Uses indices 0 to 4 as VIP ids, so prompts needs at least five entries.
		for (int i = 0; i < 5; ++i)
		{
			prompts [i].SetActive (CanReceive(i));
		}
	}
	
	/// <summary>
	/// Repeats UpdateData's lookup for any id without touching instance state, and also saves a
	/// missing id as unclaimed. It returns true only for an unclaimed and eligible id.
	/// </summary>
	public static bool CanReceive(int vipId)
	{
        Dictionary<int, bool> daily_awards = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
        if (daily_awards == null)
            daily_awards = new Dictionary<int, bool>();
        bool hasReceived = false;
        bool canReceive = false;
        if (!daily_awards.TryGetValue(vipId, out hasReceived))
        {
            daily_awards[vipId] = hasReceived;
            GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), daily_awards);
        }
		
		if( vipId == 0 ) {
			canReceive = true;
		} else {
			canReceive = VipControler.Instance.GetVIPLeft( (VIPFLAG)vipId ) > 0;	
		}
		
		return !hasReceived && canReceive;
	}
	
	public void OnDailyReceiveClick() {

        // An eligible, unclaimed award is not granted here. Login runs first, and the window stays
        // open until LoginCallBack handles the result.
        if (!_hasReceived && _canReceive)
        {
            //游客检查
            PGIAPManager.sharedInstance.Login();
            return;
        }
        else
        {
            // Already-claimed awards just close the window. Ineligible ones open the VIP screen
            // first.
            if (!_canReceive)
            {
				GameUIControler.m_pIns.InvokeOpenVIP();
            }
        }

        CloseOwn();
	}

	public void OnButtonClick(int Group, int which) {
		if(Group != 7) return;
		currVIPID = 0;
		UpdateData();
	}
	
	public void LoginCallBack(bool result) {
		// A failed login, or an award already claimed, changes nothing.
		if (result && !_hasReceived)
		{
			DailyAwardsControler.Instance.getDaily(currVIPID);
			UpdateData();
		}			
	}	
	
	public override void CloseOwn() {
		if(curr!=null)StopCoroutine(curr);
		base.CloseOwn();
	}
}
