/*
 * Shows the team setup screen: the main character and partner slots 0 and 1, each with a fighting
 * value, a preview model or icon and a row of weapon slots. InitData redraws everything from
 * GameRunningData.Instance.BattleHero and the equipped list from PartnerControler. It runs on
 * enable and again on each equip-weapon or hero-bought broadcast. The partner buttons store the
 * chosen slot in PartnerIndex before opening the hero selection panel. ChangeHero, called on
 * HERO_CHANGE_SUCCESS, reads PartnerIndex back to know which partner slot to fill.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

	public class TeamUIControler : BaseWin
	{
		public Transform heroItem;
		public WeaponItemScript_PanelHero[] heroWeaponItems;
		public Transform[] partnerItem;
		public WeaponItemScript_PanelHero[] partner0WeaponItems;
		public WeaponItemScript_PanelHero[] partner1WeaponItems;
		/// <summary>
		/// True when the last redraw found partner slot 0 empty; InvokeOpenToPartner0 uses it to
		/// decide whether to route to a gift instead of the selection panel.
		/// </summary>
		bool mPartner0EmptyFlag=false;
		bool mPartner1EmptyFlag=false;
		public bool closeFlag = false;
        /// <summary>
        /// Partner slot (0 or 1) picked by the last partner button; ChangeHero reads it, so it must
        /// be set before the selection panel reports a change.
        /// </summary>
        private int PartnerIndex;

        public override void OnEnable()
        {
            base.OnEnable();
            GameUIControler.SetTitle("队伍配置");
			closeFlag = false;
            // Each AddListener here is matched by a ReleaseListener in OnDisable with the same
            // message key and handler.
            BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(),InitData);
            BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), ChangeHero);
            BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), BuyGiftSuccess);
            // Draw once now, since the broadcasts only cover later changes.
            InitData();
		}
		
		public override void OnDisable()
        {
            base.OnDisable();
            BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(), InitData);
            BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), ChangeHero);
            BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), BuyGiftSuccess);
        }

        /// <summary>
        /// The bought hero's id is ignored; the whole team is redrawn.
        /// </summary>
        private void BuyGiftSuccess(int heroId)
        {
            InitData();
        }

        private void InitData()
        {
            BattleHeroData characterData = GameRunningData.Instance.BattleHero;
            // -2 is the marker InitCharacter uses for the main character slot.
            InitCharacter(characterData, -2);

            List<BattleHeroData> data = PartnerControler.Instance.GetPartnerEquiped();
            // List position becomes the partner slot, so entry 0 fills partnerItem[0] and entry 1
            // fills partnerItem[1]; a null entry shows that slot's empty root.
            for (int i = 0; i < data.Count; i++)
            {
                InitCharacter(data[i], i);
            }
        }

        /// <summary>
        /// 更新人物信息
        /// </summary>
        /// <param name="_characterData"></param>
        /// <param name="index"></param>
        private void InitCharacter(BattleHeroData _characterData, int index)
        {
            Transform _heroOrPartnerItem = null;
            WeaponItemScript_PanelHero[] _weaponItems = null;
            // The main character slot has no empty state, so _characterData must not be null here.
            if (index == -2)
            {
                _heroOrPartnerItem = this.heroItem;
                _weaponItems = this.heroWeaponItems;
            }
            else
            {
                if (index == 0)
                {
                    _heroOrPartnerItem = this.partnerItem[0];
                    _weaponItems = this.partner0WeaponItems;
                    mPartner0EmptyFlag = _characterData == null;
                }
                else if (index == 1)
                {
                    _heroOrPartnerItem = this.partnerItem[1];
                    _weaponItems = this.partner1WeaponItems;
                    mPartner1EmptyFlag = _characterData == null;
                }

                // Switches the slot's parent between its EmptyRoot and partnerRoot children by
                // name; an empty slot skips the fighting text, preview and weapons.
                if (_characterData == null)
                {
                    _heroOrPartnerItem.parent.SetChildActive("EmptyRoot");
                    return;
                }
                else {
                    _heroOrPartnerItem.parent.SetChildActive("partnerRoot");
                }
            }

            HeroData heroData = DataManager.GetBaseHeroData(_characterData.HeroId);

            // Children are matched by name, so renaming FightingText or ItemRoot in the prefab
            // stops that part from updating.
            for (int i = 0; i < _heroOrPartnerItem.childCount; i++)
            {
                GameObject _child = _heroOrPartnerItem.GetChild(i).gameObject;
                if (_child.name.Equals("FightingText"))
                {
                    _child.GetComponent<UILabel>().text = HeroControler.Instance.GetCurFinalOverall(heroData) .ToString();
                }
                else if (_child.name.Equals("ItemRoot"))
                {
                    // Main characters get a full preview holding their favourite weapon; every
                    // other type gets a pooled icon prefab.
                    if (heroData.Type == (int)CharacterType.ZhuJue)
                    {
                        Util.ShowHero(heroData, heroData.FavoriteWeaponID, _child.transform, false);
                    }
                    else {
                        Transform temp = PoolManager.Instance.BorrowResource(heroData.PrefabSlotIconPath).transform;

                        // Old children under ItemRoot are cleared before the borrowed icon is
                        // attached.
                        _child.transform.DestroyAllChild();
                        _child.transform.AttachChild(temp);
                        //预览UI，特殊处理深度
                        foreach (var item in _child.GetComponentsInChildren<UI2DSprite>())
                        {
                            // Each sprite under ItemRoot is raised by 3 depth for the preview; for
                            // example a sprite at depth 5 ends at depth 8.
                            item.depth+= 3;
                        }
                    }
                }
            }

            InitWeapon(_weaponItems, _characterData);
        }

        /// <summary>
        /// 加装备
        /// </summary>
        /// <param name="_weaponItems"></param>
        /// <param name="_battle"></param>
        private void InitWeapon(WeaponItemScript_PanelHero[] _weaponItems, BattleHeroData _battle)
        {
            // UI slot i maps to Weapons[i], so Weapons needs at least as many entries as
            // _weaponItems; a null entry shows an empty slot for that hero.
            for (int i = 0; i < _weaponItems.Length; i++)
            {
                HeroData heroData = DataManager.GetBaseHeroData(_battle.HeroId);
                if (_battle.Weapons[i] != null)
                {
                    WeaponData weaponData = DataManager.GetBaseWeaponData(_battle.Weapons[i].WeaponId);
                    _weaponItems[i].Init(weaponData, i, heroData);
                }
                else {
                    _weaponItems[i].Init(null, i, heroData);
                }
            }
        }

        private void ChangeHero(int heroID)
        {
            HeroData hd = DataManager.GetBaseHeroData(heroID);
            // Main character: slot 0 is reset to the new hero's favourite weapon, the other slots
            // keep their weapons, and a new BattleHeroData replaces the old one.
            if (hd.Type == (int)CharacterType.ZhuJue)
            {
                // The array of the current BattleHero is changed in place and reused in the new
                // record.
                BattleWeapon[] _weapons = GameRunningData.Instance.BattleHero.Weapons;
                _weapons[0] = new BattleWeapon
                {
                    WeaponId = hd.FavoriteWeaponID
                };
                GameRunningData.Instance.BattleHero = new BattleHeroData
                {
                    HeroId = hd.Id,
                    Weapons = _weapons
                };
                InitCharacter(GameRunningData.Instance.BattleHero, -2);

                // Tells listeners to refresh the player experience display after the hero switch.
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
            }
            else if (hd.Type == (int)CharacterType.HuoBan)
            {
                // Partner: equips heroID into the slot chosen by the last partner button, then
                // redraws only that slot.
                PartnerControler.Instance.SetPartnerEquip(PartnerIndex, heroID);
                InitCharacter(PartnerControler.Instance.GetParnterBattleData(heroID),PartnerIndex);
            }
        }

        public void InvokeOpenToHero()
        {
            (HudManager.Instance.OpenHud(HudType.PanelChangeHero, false).BaseWin as PanelHeroSelControler).InitHeros((int)CharacterType.ZhuJue);
        }

        public void InvokeOpenToPartner0()
        {
            // When slot 0 is empty, no owned partner can be equipped and at least one partner is
            // still unbought, the partner gift from GiftControler is passed by its TalkingDataID
            // to CollectInfoManager and the selection panel is not opened.
            if (mPartner0EmptyFlag&&!PartnerControler.Instance.HavePartnerCanEquip() && GiftControler.Instance.ShowHeroNotBuy((int)CharacterType.HuoBan).Count > 0)
            {
                GiftData giftTmep =  GiftControler.Instance.ShowHeroGift((int)CharacterType.HuoBan);
                CollectInfoManager.Click_GiftIAP_TeamRole(new string[] { giftTmep.TalkingDataID});
                return;
            }

            // Set before opening the panel so the later HERO_CHANGE_SUCCESS lands in this slot.
            PartnerIndex = 0;
            (HudManager.Instance.OpenHud(HudType.PanelChangeHero, false).BaseWin as PanelHeroSelControler).InitHeros((int)CharacterType.HuoBan);
        }

        public void InvokeOpenToPartner1()
        {
            // Same rule as InvokeOpenToPartner0, checked against slot 1.
            if (mPartner1EmptyFlag&& !PartnerControler.Instance.HavePartnerCanEquip() && GiftControler.Instance.ShowHeroNotBuy((int)CharacterType.HuoBan).Count > 0)
            {
                GiftData giftTmep = GiftControler.Instance.ShowHeroGift((int)CharacterType.HuoBan);
                CollectInfoManager.Click_GiftIAP_TeamRole(new string[] { giftTmep.TalkingDataID});
                return;
            }

            PartnerIndex = 1;
            (HudManager.Instance.OpenHud(HudType.PanelChangeHero,false).BaseWin as PanelHeroSelControler).InitHeros((int)CharacterType.HuoBan);
        }
	}
