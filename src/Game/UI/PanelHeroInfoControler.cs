/*
 * Drives the hero or partner detail panel. On enable it subscribes to broadcast messages and the
 * group-button event, then InitUI finds the shown hero's weapon slots in GameRunningData, fills
 * the left info and picks a right-hand tab. OnButtonClick switches the right side among info,
 * level upgrade, star upgrade and weapon equip, and sets the window title. _heroData, mWeapons and
 * _lastWith are shared state, and most methods dereference _heroData without a null check, so a
 * hero must be set through InitUI or RefreshUI first. The arrow, equip and remove actions reach
 * into the PanelHeroSelControler hud to step through or refresh the owned hero list.
 */
using System;
using Broadcast;
using Random = UnityEngine.Random;
using UnityEngine;


public class PanelHeroInfoControler : BaseWin
{
	public PanelHeroInfoUI panelHeroInfoUI;
	public MainButton mainButton_heroInfo;
    private HeroData _heroData;
    private bool mInitFlag;
    private bool mEquip;
    
	/// <summary>
	/// Index of the right tab now shown. -1 means none, so the next OnButtonClick never takes its
	/// repeat-click early return.
	/// </summary>
	private int _lastWith = -1;
	
    /// <summary>
    /// Weapon slots of the shown hero. InitUI and InitRight_EquipWeapon refill it, and
    /// RefreshMainButtonPrompt reads it.
    /// </summary>
    private BattleWeapon[] mWeapons;
    
    public GameObject leftButton;
    public GameObject rightButton;

	public override void OnEnable()
	{
		base.OnEnable();
		// Each subscription here is paired with a release in OnDisable, so handlers do not pile up
		// across enable cycles.
		MainButton.OnGroupButtonClick += OnButtonClick;
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshUI);
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon_Upgrade);
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshMainButtonPrompt);
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(), RfreshWeaponUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), InitRight_EquipWeapon);
		
		// With no argument, InitUI re-shows the held hero and last tab, or returns at once if no
		// hero has been set yet.
		InitUI();
		
		RefreshLeftRight();
	}

	public override void OnDisable()
	{
		base.OnDisable();
		MainButton.OnGroupButtonClick -= OnButtonClick;
		BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshUI);
		BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon_Upgrade);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshMainButtonPrompt);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(), RfreshWeaponUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), InitRight_EquipWeapon);
	}

	public void InitUI(HeroData heraData = null)
	{
		// While this flag is false, OnButtonClick redraws a tab even if it matches _lastWith.
		mInitFlag = false;
        if (heraData != null)
            _heroData = heraData;
        else if (_heroData == null)
            return;

        // A teammate's weapons come from the partner whose id matches by original ID. If several
        // match, the last one wins. If none match, mWeapons keeps its previous value.
        if (_heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            foreach (var heroData in GameRunningData.Instance.BattleAllPartners)
            {
                if (Util.GetOriginalIDEqual(heroData.HeroId, _heroData.Id))
                {
                    mWeapons = heroData.Weapons;
                }
            }
        }
        else if (_heroData.Type == HeroData.TYPE_HERO)
        {
            mWeapons = GameRunningData.Instance.BattleHero.Weapons;
        }
		
		panelHeroInfoUI.InitLeft_Info(_heroData);
		
		RefreshMainButtonPrompt();
		
		// A newly passed hero clears the tab memory and simulates a click on mainButton_heroInfo.
		// A re-show redraws the last tab directly instead.
		if(heraData != null)
		{
			_lastWith = -1;
			mainButton_heroInfo.OnClick();
		}
		else
		{
			OnButtonClick((int)PaneInfoButtonGroup.TopButtonGroup, _lastWith);
		}
		
		RefreshEquip();
		
		mInitFlag = true;
	}

	public void RefreshUI(int heroId)
	{
		// Replaces the held hero with the base data for the broadcast id, then redraws the left
		// side and the prompts.
		_heroData = DataManager.GetBaseHeroData(heroId);
		panelHeroInfoUI.InitLeft_Info(_heroData);
		RefreshMainButtonPrompt();
	}

	public void OnButtonClick( int Group, int which )
	{
		if (Group != (int)PaneInfoButtonGroup.TopButtonGroup)
			return;
		
		// Repeat clicks on the same tab are ignored only after initialization has finished.
		if(mInitFlag && _lastWith == which)
			return;
		
		// The title is the hero or partner prefix joined with the tab name. An index outside 0–3
		// leaves footTitle empty and the right side unchanged, yet it is still stored in
		// _lastWith.
		string headTitle = _heroData.Type == HeroData.TYPE_HERO ? GlobalText.Hero : GlobalText.Partner;
		string footTitle = string.Empty;
		switch(which)
		{
		case 0:
            footTitle = GlobalText.Info;
            panelHeroInfoUI.InitRight_Info(_heroData);
			break;
			
		case 1:
            footTitle = GlobalText.UpgradeLevel;
            panelHeroInfoUI.InitRight_UpgradeLevel(_heroData);
			break;
			
		case 2:
            footTitle = GlobalText.UpgradeStar;
            panelHeroInfoUI.InitRight_UpgradeStar(_heroData);
			break;
			
		case 3:
            footTitle = GlobalText.EquipWeapon;
            InitRight_EquipWeapon();
			break;
		}
		_lastWith = which;
		
        GameUIControler.SetTitle(headTitle+footTitle);
	}
	
	private void RfreshWeaponUI()
	{
		InitRight_EquipWeapon ();
        panelHeroInfoUI.InitLeft_Info(_heroData);
	}

	/// <summary>
	/// Re-resolves the weapon slots, then redraws every weapon item from current data.
	/// </summary>
	public void InitRight_EquipWeapon(int weaponId = -1)
	{
		panelHeroInfoUI.RightRoot.SetChildActive("EquipWeapon");

        if (_heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            foreach (var heroData in GameRunningData.Instance.BattleAllPartners)
            {
                if (Util.GetOriginalIDEqual(heroData.HeroId, _heroData.Id))
                {
                    mWeapons = heroData.Weapons;
                }
            }
        }
        else if (_heroData.Type == HeroData.TYPE_HERO)
        {
            mWeapons = GameRunningData.Instance.BattleHero.Weapons;
        }

        // A teammate shows one weapon: mWeapons[0] goes into UI slot 1, and slots 0 and 2 are
        // hidden. This needs a non-empty mWeapons.
        if (_heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            panelHeroInfoUI.weaponItems[0].gameObject.SetActive(false);
            panelHeroInfoUI.weaponItems[2].gameObject.SetActive(false);
            
            var currId = mWeapons[0].WeaponId;
            var currData = DataManager.GetBaseWeaponData(currId);
            panelHeroInfoUI.weaponItems[1].Init(currData, 0 , _heroData);
        }
        else
        {
            // Indexes mWeapons with the UI item index, so mWeapons must be at least as long as
            // weaponItems.
            for (int i = 0; i < panelHeroInfoUI.weaponItems.Length; i++)
            {
                WeaponData currData = null;
                // Slot 0 displays the hero's FavoriteWeaponID rather than the stored id, but only
                // when the stored slot holds a nonzero weapon. Empty slots pass null data to Init.
                if (i == 0)
                {
                    if (mWeapons[i] != null && mWeapons[i].WeaponId != 0)
                        currData = DataManager.GetBaseWeaponData(_heroData.FavoriteWeaponID);
                }
                else
                {
                    if (mWeapons[i] != null && mWeapons[i].WeaponId != 0)
                        currData = DataManager.GetBaseWeaponData(mWeapons[i].WeaponId);
                }
                panelHeroInfoUI.weaponItems[i].gameObject.SetActive(true);
                panelHeroInfoUI.weaponItems[i].Init(currData, i, _heroData);
            }
        }

		RefreshMainButtonPrompt();
	}

    public void RefreshWeapon_Upgrade(int weaponId)
    {
        // Checks only the first three weapon items. Any item whose weaponBaseId equals the
        // upgraded id is re-initialized from fresh base data.
        for (int i = 0; i < 3; i++)
        {
            var weaponItem_pH = panelHeroInfoUI.weaponItems[i];

            if (weaponItem_pH.weaponBaseId == weaponId)
            {
                WeaponData currData = DataManager.GetBaseWeaponData(weaponId);
                panelHeroInfoUI.weaponItems[i].Init(currData, i, _heroData);
            }
        }
    }

	public void RefreshMainButtonPrompt()
	{
        var levelPrompt = HeroControler.Instance.HeroLevelPrompt(_heroData.Id);
        var starPrompt = HeroControler.Instance.HeroStarPrompt(_heroData.Id);
		bool weaponPrompt = false;

		// The weapon prompt stays off below level 3. Otherwise the loop stops at the first weapon
		// with a level or star prompt, so the result is true if any held weapon has either.
		if(GameRunningData.Instance.CurrLevel < 3)
		{
			weaponPrompt = false;
		}
		else
		{
			if(mWeapons != null)
			{
				foreach (var weapon in mWeapons)
				{
					if (weapon != null && weapon.WeaponId != 0)
					{
						var weaponLevelPrompt = WeaponControler.Instance.WeaponLevelPrompt(weapon.WeaponId);
						var weaponStarPrompt = WeaponControler.Instance.WeaponStarPrompt(weapon.WeaponId);
						weaponPrompt = weaponLevelPrompt || weaponStarPrompt; 
						
						if(weaponPrompt)
							break;
					}
				}
			}
		}

		panelHeroInfoUI.RefreshMainButtonPrompt(levelPrompt, starPrompt, weaponPrompt);
	}

    public void RefreshEquip()
    {
        // A hero counts as equipped when it is the current BattleHero and never gets a remove
        // button. A teammate's flag comes from PartnerControler and shows the remove button. The
        // equip button shows whenever the hero is not equipped.
        mEquip = false;
        if (_heroData.Type == HeroData.TYPE_HERO)
        {
            if (Util.GetOriginalIDEqual(GameRunningData.Instance.BattleHero.HeroId, _heroData.Id))
            {
                mEquip = true;
            }

            panelHeroInfoUI.btn_Remove.SetActive(false);
            panelHeroInfoUI.icon_Equiped.SetActive(mEquip);
        }
        else if (_heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            mEquip = PartnerControler.Instance.GetPartnerEquip(_heroData.Id);
            panelHeroInfoUI.btn_Remove.SetActive(mEquip);
            panelHeroInfoUI.icon_Equiped.SetActive(false);
        }
        panelHeroInfoUI.btn_Equip.SetActive(!mEquip);
    }

	public void Invoke_Back()
	{
		CloseOwn();
	}
	
	public void Invoke_Right()
	{
		if(HudManager.Instance.GetHud(HudType.PanelHero) == null)
		{
			return;
		}
		
		PanelHeroSelControler script = HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler;
		// Wraps forward. With 3 owned heroes, currId goes 2 → 3, which exceeds 2, so it becomes 0.
		// The method then triggers that icon's click.
		script.currId++;
		if(script.currId > script.heroDatas_own.Count-1)
			script.currId = 0;
		
		script.heroIconList[script.currId].OnClick();
	}
	
	public void Invoke_Left()
	{
		if(HudManager.Instance.GetHud(HudType.PanelHero) == null)
		{
			return;
		}
		
		PanelHeroSelControler script = HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler;
		// Wraps backward. currId goes 0 → -1, which becomes Count-1.
		script.currId--;
		if(script.currId < 0)
			script.currId = script.heroDatas_own.Count-1;
		
		script.heroIconList[script.currId].OnClick();
	}
	
	public void RefreshLeftRight()
	{
		if(HudManager.Instance.GetHud(HudType.PanelHero) == null)
		{
			return;
		}
		
		PanelHeroSelControler script = HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler;
		// Both arrows are shown only when more than one hero is owned.
		leftButton.SetActive(script.heroDatas_own.Count > 1);
		rightButton.SetActive(script.heroDatas_own.Count > 1);
	}

    public void Invoke_Equip()
    {
        if (_heroData.Type == HeroData.TYPE_HERO)
        {
            // Builds a new BattleHeroData that carries over the existing weapon array, overwrites
            // slot 0 with this hero's favorite weapon, and saves.
            var weapons = GameRunningData.Instance.BattleHero.Weapons;
            GameRunningData.Instance.BattleHero = new BattleHeroData {HeroId = _heroData.Id, Weapons = weapons};
            GameRunningData.Instance.BattleHero.Weapons[0].WeaponId = _heroData.FavoriteWeaponID;

            GameRunningData.Save();
        }
        else
        {
            PartnerControler.Instance.SetPartnerEquip(true, _heroData.Id);
        }
        // Afterwards the equip buttons, the selection hud's hero list for this id and the player
        // experience display are refreshed.
        RefreshEquip();
        (HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler).RefreshAllHero(_heroData.Id);
        //刷新player经验图片
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
    }

    public void Invoke_Remove()
    {
        // Only teammates can be removed. For a hero this method does nothing.
        if (_heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            PartnerControler.Instance.SetPartnerEquip(false ,_heroData.Id);
            RefreshEquip();
            (HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler).RefreshAllHero(_heroData.Id);
        }
    }
}
