/*
 * Lists the weapons a hero can switch to and equips the chosen one. InitUI keeps the slot index
 * and builds the list of owned weapons. Teammates only get weapons of their favourite weapon's
 * type, and other heroes get any owned weapon whose WeaponType is not 0. RefreshUI rebuilds the
 * icon grid from that list, optionally narrowed by the attack type picked with the group tab
 * buttons. RefreshEquipeWeapon writes the pick either to the partner or to the battle hero's slot,
 * saves, broadcasts REFRESH_EQUIPE_WEAPON and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelHeroWeaponChangeControler : BaseWin
{
    public Transform weaponUIGrid;

    public List<WeaponData> weaponDatas_own;           // all owned weapon

    public List<WeaponIconScript> weaponIconList;

    private int mweaponIndex;

    private HeroData heroData;
    /// <summary>
    /// -2 stands for no tab picked yet and is reset on each enable, so reopening the window does
    /// not treat the first tab click as a repeat.
    /// </summary>
    private int _lastWitch = -2;

    public override void OnEnable()
    {
        base.OnEnable();
        MainButton.OnGroupButtonClick += OnButtonClick;
        _lastWitch = -2;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }
    public void InitUI(int weaponIndex, HeroData heroData)
    {
        gameObject.SetActive(true);
        this.heroData = heroData;
        mweaponIndex = weaponIndex;
        weaponIconList = new List<WeaponIconScript>();
        weaponDatas_own = new List<WeaponData>();

        List<WeaponData> temp = WeaponControler.Instance.GetAllWeaponDataShouldShow();
        int weaponFavType = DataManager.GetBaseWeaponData(heroData.FavoriteWeaponID).WeaponType;
        for (int i = 0; i < temp.Count; i++)
        {
            WeaponData allweaponData = temp[i];
            int allweaponID = Util.GetOriginalID(allweaponData.Id);
            if (heroData.Type == HeroData.TYPE_TEAMMATE)
            {
                if (Util.IsHaveWeapon(allweaponID) && allweaponData.WeaponType == weaponFavType)
                {
                    weaponDatas_own.Add(allweaponData);
                }
            } 
            else if (Util.IsHaveWeapon(allweaponID) && allweaponData.WeaponType != 0)
            {
                weaponDatas_own.Add(allweaponData);
            }
        }
        RefreshUI();
    }

    public void RefreshUI(int attackType = -1)
    {

        // The scroll panel that parents the grid springs back to a fixed offset before the grid is
        // rebuilt.
        SpringPanel.Begin(weaponUIGrid.parent.gameObject, new Vector3(0, 22f, 0), 13f);

        List<WeaponData> databuff = new List<WeaponData>();
        for (int i = 0; i < weaponDatas_own.Count; i++)
        {
            WeaponData allweaponData = weaponDatas_own[i];
            int allweaponID = Util.GetOriginalID(allweaponData.Id);
            // An attackType of -1 means no filter, so owned weapons with a non-zero WeaponType are
            // kept. Any other value keeps only weapons with that AttackType, and WeaponType is not
            // checked.
            if (attackType != -1)
            {
                if (Util.IsHaveWeapon(allweaponID) && allweaponData.AttackType == attackType)
                {
                    databuff.Add(allweaponData);
                }
            } 
            else if (Util.IsHaveWeapon(allweaponID) && allweaponData.WeaponType != 0)
            {
                databuff.Add(allweaponData);
            }

        }

        // Old icons are destroyed and the list cleared, so each weaponIconList position matches
        // the index passed to InitData.
        weaponUIGrid.DestroyAllChild();
        weaponIconList.Clear();

        for (int i = 0; i < databuff.Count; i++)
        {
            WeaponData allweaponData = databuff[i];

            Transform tempTransform = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewFilePath).transform;

            weaponUIGrid.AttachChild(tempTransform, true);

            WeaponIconScript newItem = tempTransform.GetComponent<WeaponIconScript>();
            weaponIconList.Add(newItem);
            newItem.InitData(i, allweaponData, false);
        }
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)MainButton.MainButton_Type.PanelHeroWeaponChangeControler) return;
        // A click on the tab that is already active is ignored.
        if (_lastWitch == which) return;
        RefreshUI(which);
        _lastWitch = which;
    }

    /// <summary>
    /// 装备武器
    /// </summary>
    public void RefreshEquipeWeapon(WeaponData weaponData)
    {
        if (HeroData.TYPE_TEAMMATE == heroData.Type)
        {
            PartnerControler.Instance.SetPartnerChangeWeapon(heroData.Id, weaponData.Id);
        }else
        {
            // For the battle hero, a weapon that is already in any slot is not equipped again. In
            // that case the method returns without saving, broadcasting or closing.
            foreach (BattleWeapon battleWeapon in GameRunningData.Instance.BattleHero.Weapons)
            {
                if (null == battleWeapon)
                    continue;
                if (battleWeapon.WeaponId == weaponData.Id)
                {
                    return;
                }
            }
            // The slot index stored by InitUI picks which slot is replaced.
            GameRunningData.Instance.BattleHero.Weapons[mweaponIndex] = new BattleWeapon() { WeaponId = weaponData.Id };
        }
        GameRunningData.Save();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString());
        CloseOwn();
    }
}
