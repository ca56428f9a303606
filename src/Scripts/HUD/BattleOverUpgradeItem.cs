/*
 * Fills one upgrade slot on the battle-over screen for either a weapon or a hero, and lets the
 * player buy that item's next upgrade step with gold and gems. InitData either keeps a placeholder
 * caption for a negative id or loads the item's base data and owned upgrade record, borrows its
 * icon from the pool, and sets the level text, level bar and price. OnUpgradeClick checks the
 * level cap and funds, charges the cost, stores the new upgrade id in GameRunningData and
 * broadcasts WEAPON_UPGRADE or HERO_UPGRADE. While enabled, every item listens for those messages
 * and re-runs InitData when the message matches its own item, so the clicked slot redraws itself.
 */
using UnityEngine;

public class BattleOverUpgradeItem : MonoBehaviour
{
    /// <summary>
    /// A negative id marks a placeholder slot with no item: -2 opens the weapon gift on click and
    /// any other negative id opens the hero gift. InitData overwrites this with the id it is given.
    /// </summary>
    public int id;
    public WeaponData weaponData;
    /// <summary>
    /// Upgrade record for the weapon: FromId is the current step, ToId the next step (0 when there
    /// is none), and Gold and Gems are the cost of reaching ToId.
    /// </summary>
    public WeaponUpgrades weaponUpgrades;
    public HeroData heroData;
    public HeroUpgrades heroUpgrades;
    public GameObject upgradesButton;
    public UILabel currLevel;
    public UISlider level;

    public bool isWeapon;
    public Transform root;

    public PriceIconNew m_Price;

    /// <summary>
    /// The level bar is the item's level divided by the saved player level, which defaults to 1
    /// when nothing is saved; for example item level 5 with player level 20 gives 0.25.
    /// </summary>
    public void InitData(bool _isWeapon, int _id)
    {
        int maxLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        isWeapon = _isWeapon;
        Transform tWeapon = null;
        id = _id;
        var container = root.SetChildActive(isWeapon ? "WeaponRoot" : "HeroRoot");

        // Placeholders clear all data references and keep the container's existing children, so
        // the caption label stays and the icon path below is skipped.
        if (id < 0)
        {
            weaponData = null;
            weaponUpgrades = null;
            heroData = null;
            heroUpgrades = null;

            if (isWeapon)
            {
                // Only weapon placeholders get a caption, a longer one for -2; hero placeholders
                // keep whatever their container already shows.
                if (id == -2)
                {
                    container.GetComponentInChildren<UILabel>().text = "[b]副\n武\n器";
                }
                else
                {
                    container.GetComponentInChildren<UILabel>().text = "[b]武\n器";
                }
            }
        }
        else
        {
            // Old children are destroyed first so that a refresh through RefreshWeapon or
            // RefreshHero does not stack a second icon in the slot.
            container.DestroyAllChild();
            if (_isWeapon)
            {
                weaponData = DataManager.GetBaseWeaponData(id);
                weaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(id, true);
                heroData = null;
                heroUpgrades = null;
                tWeapon = PoolManager.Instance.BorrowResource(weaponData.IconPrefab).transform;
                tWeapon.GetComponent<Weapon>().updateUI(weaponData, weaponUpgrades);

                int itemLevel = Util.GetLevel(weaponUpgrades.FromId);
                currLevel.text = itemLevel.ToString();
                level.value = itemLevel * 1f / maxLevel;

                // ToId 0 means no further step, so the price and button are hidden; OnUpgradeClick
                // also returns early in that case.
                if (weaponUpgrades.ToId == 0)
                {
                    m_Price.gameObject.SetActive(false);
                    upgradesButton.SetActive(false);
                }
                else
                {
                    m_Price.gameObject.SetActive(true);
                    upgradesButton.SetActive(true);
                    m_Price.UpdatePrice(new PriceItem(weaponUpgrades.Gold, weaponUpgrades.Gems, 0));
                }
            }
            else
            {
                weaponData = null;
                weaponUpgrades = null;
                heroData = DataManager.GetBaseHeroData(id);
                heroUpgrades = HeroControler.Instance.GetOwnMaxHeroOtherData(id, true);
                tWeapon = PoolManager.Instance.BorrowResource(heroData.PrefabSlotIconPath).transform;

                int itemLevel = Util.GetLevel(heroUpgrades.FromId);
                currLevel.text = itemLevel.ToString();
                level.value = itemLevel * 1f / maxLevel;

                if (heroUpgrades.ToId == 0)
                {
                    m_Price.gameObject.SetActive(false);
                    upgradesButton.SetActive(false);
                }
                else
                {
                    m_Price.gameObject.SetActive(true);
                    upgradesButton.SetActive(true);
                    m_Price.UpdatePrice(new PriceItem(heroUpgrades.Gold, heroUpgrades.Gems, 0));
                }
            }
            // Both branches leave their borrowed icon in tWeapon, so attaching happens once here.
            container.AttachChild(tWeapon);

            foreach (UI2DSprite item in tWeapon.GetComponentsInChildren<UI2DSprite>())
            {
                // Each sprite in the icon is lifted 4 depth units above the depth it came with.
                item.depth += 4;
            }
        }
    }

    /// <summary>
    /// Listeners exist only while the item is enabled; OnDisable removes the same two handlers, so
    /// hidden items do not redraw.
    /// </summary>
    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshHero);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshHero);
    }

    private void RefreshWeapon(int weaponid)
    {
        // Placeholders are skipped by id > 0, and the match goes through Util.GetOriginalIDEqual
        // rather than ==. InitData is then called with the broadcast id, so the stored id changes
        // to it.
        if (id > 0 && isWeapon && Util.GetOriginalIDEqual(id, weaponid))
        {
            InitData(true, weaponid);
        }
    }

    private void RefreshHero(int heroid)
    {
        // The hero branch of OnUpgradeClick broadcasts the new ToId, and this handler passes that
        // id straight into InitData as the slot's new id.
        if (id > 0 && !isWeapon && Util.GetOriginalIDEqual(id, heroid))
        {
            InitData(false, heroid);
        }
    }

    /// <summary>
    /// Opens the experience gift; called when an upgrade is blocked by the player level.
    /// </summary>
    private void openGiftDealy()
    {
        GiftControler.Instance.ShowExpGift();
    }

	/// <summary>
	/// The checks run in a fixed order and money is taken only after all of them pass: placeholder
	/// gift, then no next step, then the level cap, then funds.
	/// </summary>
	public void OnUpgradeClick()
	{
        if (id < 0)
        {
            if (id == -2)
            {
                // The gift's callback broadcasts REFRESH_PLAY_EXPERIENCE; a null result means no
                // gift was shown, so a "no gift" tip appears instead.
                GiftData g = GiftControler.Instance.ShowWeaponGift(delegate() { Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString()); });
                if (g == null)
                {
                    (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NoGift);
                }
            }
            else
            {
                GiftData g = GiftControler.Instance.ShowHeroGift((int)CharacterType.HuoBan, delegate() { Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString()); });
                if (g == null)
                {
                    (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NoGift);
                }
            }
            return;
        }

        if (isWeapon)
        {
            if (weaponUpgrades == null || weaponUpgrades.ToId == 0)
            {
                return;
            }

            // The next step may not exceed the saved player level: player level 10 with a next
            // step at level 11 shows the limit tip and the experience gift.
            if (Util.GetLevel(weaponUpgrades.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
            {
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
                openGiftDealy();
                return;
            }

            if (!Util.CanBuy(weaponUpgrades.Gold, weaponUpgrades.Gems))
            {
                DialogUIControl.ShowBuyGemsDialog(true, weaponUpgrades.Gold, weaponUpgrades.Gems);
                return;
            }

            // Passing negated amounts takes the cost away from the player's gold and gems.
            Util.GetGoldAndGem(-weaponUpgrades.Gold, -weaponUpgrades.Gems);
            CollectInfoManager.WeaponUpgradeSuccess(new string[2] { weaponData.Name, Util.GetLevel(weaponUpgrades.ToId).ToString() });
            AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1f);
            // The weapon's upgrade state is stored under its base weapon Id.
            GameRunningData.Instance.WeaponsUpgradesFlag[weaponData.Id] = weaponUpgrades.ToId;
            GameRunningData.Instance.AchievementWeaponUpgrades++;
            // This message reaches RefreshWeapon on every enabled item, including this one, which
            // then redraws with the new step.
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), weaponData.Id);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        }
        else
        {
            if (heroUpgrades == null || heroUpgrades.ToId == 0)
            {
                return;
            }

            if (Util.GetLevel(heroUpgrades.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
            {
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
                openGiftDealy();
                return;
            }

            if (!Util.CanBuy(heroUpgrades.Gold, heroUpgrades.Gems))
            {
                DialogUIControl.ShowBuyGemsDialog(true, heroUpgrades.Gold, heroUpgrades.Gems);
                return;
            }

            //花钱
            Util.GetGoldAndGem(-heroUpgrades.Gold, -heroUpgrades.Gems);
            CollectInfoManager.RoleUpgradeSuccess(new string[2] { heroData.Name, Util.GetLevel(heroUpgrades.ToId).ToString() });
            AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1f);
            // The hero's upgrade state is stored under the original id derived from FromId, and
            // the broadcast below carries ToId, not the base hero id.
            GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(heroUpgrades.FromId)] = heroUpgrades.ToId;
            GameRunningData.Instance.AchievementHeroUpgrades++;
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_UPGRADE.ToString(), heroUpgrades.ToId);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        }
    }
}
