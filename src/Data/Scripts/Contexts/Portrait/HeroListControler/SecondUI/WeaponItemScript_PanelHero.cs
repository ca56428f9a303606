/*
 * Shows one weapon slot of a hero panel and routes that slot's actions. Init fills the slot from a
 * WeaponData, or shows the empty view for null, and keeps the data and slot index for the
 * handlers. Invoke_ChangeWeapon opens the weapon list for this slot.
 * Invoke_ChangeWeaponFromWeaponInfo equips the weapon currently shown in the weapon info panel,
 * and Invoke_UpgradeWeapon opens that info panel for this slot's weapon. A WeaponType of 0 marks a
 * weapon that both change handlers refuse to replace and only answer with a tip.
 */
using UnityEngine;

public class WeaponItemScript_PanelHero : MonoBehaviour
{
    public GameObject equipRoot;

    public GameObject emptyRoot;
    public Transform weaponRoot;
    public Transform attributeRestraint;

    public UILabel levelText;
    public Transform starsRoot;
    public Transform starsBg;
    public UILabel weaponName;
    public UILabel changeText;
    public GameObject prompt;

    public UI2DSprite qualityBg;
    public Sprite[] m_bgSprites;

    public int weaponBaseId;
    private WeaponData mWeaponData;
    private int mWeaponIndex;
    public HeroData heroData;

    public void Init(WeaponData _weaponData, int index, HeroData heroData)
    {
        // The previously attached icon is destroyed first, so calling Init again on the same slot
        // does not stack icons.
        weaponRoot.DestroyAllChild();
        this.heroData = heroData;

        mWeaponIndex = index;
        if (emptyRoot != null)
        {
            emptyRoot.SetActive(_weaponData == null);
        }
        equipRoot.SetActive(_weaponData != null);

        if (_weaponData == null)
        {
            return;
        }

        // For a HOMING weapon, every slot except slot 0 stops here, before mWeaponData,
        // weaponBaseId and the labels are set.
        if(mWeaponIndex != 0 && _weaponData.AttackType == (int)WeaponAttributeType.HOMING)
            return;

        weaponBaseId = _weaponData.Id;

        mWeaponData = _weaponData;

        weaponName.text = _weaponData.Name;

        if( !string.IsNullOrEmpty(_weaponData.IconPrefab) )
        {
            Transform NodeRoot = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
            //粒子系统层级修改
            UI2DSprite[] sprites = NodeRoot.GetComponentsInChildren<UI2DSprite>();
            // Each sprite's depth is raised by 5 so the borrowed icon draws above the slot's own
            // widgets.
            foreach(UI2DSprite sprite in sprites)
            {
                sprite.depth = sprite.depth + 5;
            }
            weaponRoot.AttachChild(NodeRoot, true);
            NodeRoot.localPosition = Vector3.zero;
            NodeRoot.localRotation = Quaternion.identity;
            NodeRoot.localEulerAngles = Vector3.zero;
            // The borrowed icon's local transform is reset and the icon is scaled to 0.6 inside
            // the slot.
            NodeRoot.localScale = Vector3.one * 0.6f;
            NodeRoot.GetComponent<Weapon>().updateUI(_weaponData);
        }

        if (attributeRestraint != null)
        {
            // The attack type number is passed as text to pick the restraint child; for example,
            // AttackType 2 becomes "2".
            attributeRestraint.SetChildActive(_weaponData.AttackType.ToString());
        }

        if (qualityBg != null)
        {
            // Quality is 1-based, so quality 1 uses m_bgSprites[0]. A quality above the array
            // length only logs an error and leaves the background unchanged.
            if (_weaponData.Quality > m_bgSprites.Length)
            {
                Debug.LogError("Data of weapon quality is wrong!!!");
            }
            else
            {
                qualityBg.sprite2D = m_bgSprites[_weaponData.Quality - 1];
            }
        }
        if (changeText != null)
        {

            // WeaponType 0 gets one fixed label, and every other type gets the other.
            if (_weaponData.WeaponType == 0)
            {
                changeText.text = "专属武器";
            }
            else
            {
                changeText.text = "点击替换";
            }
        }


        // The filled stars come from the current max star id mapped through
        // Util.GetWeaponHeroLevelID, and the star background shows the maximum possible stars. The
        // level label shows the level of the current max id.
        int starId = Util.GetCurMaxStarID(true, _weaponData.Id);

        starId = Util.GetWeaponHeroLevelID(starId);
        starsRoot.SetChildActiveForStar(starId);
        starsBg.SetChildActiveForStar(Util.GetMaxStar(true, _weaponData.Id));
        levelText.gameObject.SetActive(true);
        levelText.text = Util.GetLevel(Util.GetCurrMaxID(true, _weaponData.Id)).ToString();
        RefreshPrompt();
    }

    /// <summary>
    /// The prompt marker is shown when WeaponControler reports either a level or a star upgrade
    /// available for this weapon.
    /// </summary>
    public void RefreshPrompt()
    {
        bool promtBool = false;
        bool result1 = WeaponControler.Instance.WeaponLevelPrompt(mWeaponData.Id);
        bool result2 = WeaponControler.Instance.WeaponStarPrompt(mWeaponData.Id);
        promtBool = result1 || result2;
        if (prompt != null)
        {
            prompt.SetActive(promtBool);
        }
    }


    public void Invoke_ChangeWeapon()
    {
        // Bound weapons only get a tip. Both hero types open the same change panel with this slot
        // index.
        if (mWeaponData != null && mWeaponData.WeaponType == 0)
        {
            ((HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin )as SimpleDialog).ShowTips(GlobalText.ChangeWeaponTip);
            return;
        }

        if (heroData.Type == HeroData.TYPE_TEAMMATE)
        {
                    ((HudManager.Instance.OpenHud(HudType.PanelChangeWeapon, false, HudType.None, true).BaseWin) as PanelHeroWeaponChangeControler).InitUI(mWeaponIndex, heroData);
        }
        else
        {
                    ((HudManager.Instance.OpenHud(HudType.PanelChangeWeapon, false, HudType.None, true).BaseWin) as PanelHeroWeaponChangeControler).InitUI(mWeaponIndex, heroData);
        }
    }


    public void Invoke_ChangeWeaponFromWeaponInfo()
    {
        // 如果panelTeam 界面退出，不允许替换武器
        if (((HudManager.Instance.GetHud(HudType.PanelWeaponSelect).BaseWin) as TeamUIControler).closeFlag) return;

        // The method does nothing once the team panel's closeFlag is set. The flag is set at the
        // end of this method, so further calls are ignored until it is cleared. The weapon to
        // equip is read from the info panel, and null or HOMING weapons are ignored.
        WeaponData newWeaponData = ((HudManager.Instance.GetHud(HudType.PanelWeaponInfo).BaseWin) as PanelWeaponInfoControler)._weaponData;
        if (newWeaponData == null || newWeaponData.AttackType == (int)WeaponAttributeType.HOMING) return;
        // 自带武器不允许替换
        if (this.mWeaponData != null && this.mWeaponData.WeaponType == 0)
        {
            ((HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin) as SimpleDialog).ShowTips(GlobalText.ChangeWeaponTip);
            return;
        }
        // 如果宠物的喜爱武器，则只能替换喜爱武器
        if (heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            // Teammates accept only weapons that share their favourite weapon's WeaponType, and
            // the change goes through PartnerControler. Other heroes have the weapon written
            // straight into their battle slot.
            if(newWeaponData.WeaponType != DataManager.GetBaseWeaponData(heroData.FavoriteWeaponID).WeaponType)
            {
                ((HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin) as SimpleDialog).ShowTips(GlobalText.NotFavoriteWeapon);
                return;
            }
            PartnerControler.Instance.SetPartnerChangeWeapon(heroData.Id, newWeaponData.Id);
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), newWeaponData.Id);
        }
        else
        {
            GameRunningData.Instance.BattleHero.Weapons[mWeaponIndex] = new BattleWeapon() {WeaponId = newWeaponData.Id};
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), newWeaponData.Id);
        }

        AudioManager.PlaySound(AudioManager.ChangeWeaponFilePath, 0.1f);

        // The slot redraws with the new weapon, then the team panel is closed 0.5 seconds later
        // through Invoke by name.
        RefreshUI(newWeaponData.Id);
        HudManager.Instance.GetHud(HudType.PanelWeaponSelect).BaseWin.Invoke("CloseOwn",0.5f);
    ((HudManager.Instance.GetHud(HudType.PanelWeaponSelect).BaseWin) as TeamUIControler).closeFlag = true;
    }


    /// <summary>
    /// Looks up the base data for the id and re-runs Init with the stored slot index and hero.
    /// </summary>
    private void RefreshUI( int  weaponID)
    {
        Init(DataManager.GetBaseWeaponData(weaponID), mWeaponIndex,heroData);
    }

    public void Invoke_UpgradeWeapon()
    {
        // Upgrading unlocks at CurrLevel 3. Below that, the tip names the zone of level 3.
        if (GameRunningData.Instance.CurrLevel < 3)
        {
            ((HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin) as SimpleDialog).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(3).ZoneId_Index));
            return;
        }

        if (mWeaponData == null)
        {
            return;
        }

         ((HudManager.Instance.OpenHud(HudType.PanelWeaponInfo, false, HudType.None, true).BaseWin) as PanelWeaponInfoControler).InitUI(mWeaponData);       
    }

  
}
