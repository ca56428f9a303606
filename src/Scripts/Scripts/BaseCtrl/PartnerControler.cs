/*
 * Manages the player's partner roster in GameRunningData.BattleAllPartners, where each entry's
 * EquipIndex is -1 when not deployed, or otherwise the deployment slot it occupies, 0 or 1.
 * Partners are matched through Util.GetOriginalIDEqual rather than by exact ID. New partners are
 * added and deployed at once. The bool SetPartnerEquip overload picks a free slot, plays sounds
 * and saves, while the slot-index overload and the weapon change only edit in-memory entries.
 * Access goes through the lazily created Instance.
 */
using System;
using System.Collections.Generic;

public class PartnerControler
{
    public PartnerControler()
    {
    }
    
    static PartnerControler m_pIns = null;

    public static PartnerControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new PartnerControler();
            }

            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    public void AddNewPartner(int heroId)
    {
        HeroData hd = DataManager.GetBaseHeroData(heroId);
        // The favorite weapon is recorded as bought only if absent. The entry then starts with
        // that weapon in the first of three weapon slots and no deployment, and SetPartnerEquip
        // deploys it into a free slot and saves.
        if (!GameRunningData.Instance.WeaponsBuyFlag.Contains(hd.FavoriteWeaponID))
        {
            GameRunningData.Instance.WeaponsBuyFlag.Add(hd.FavoriteWeaponID);
        }
        GameRunningData.Instance.BattleAllPartners.Add(new BattleHeroData()
        {
            HeroId = heroId,
            Weapons = new BattleWeapon[3] { new BattleWeapon() { WeaponId = hd.FavoriteWeaponID }, null, null },
            EquipIndex = -1,
        });
        SetPartnerEquip(true, heroId);
    }

    public List<BattleHeroData> GetPartnerEquiped()
    {
        List<BattleHeroData> resu = new List<BattleHeroData>();
        for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; ++i)
        {
            BattleHeroData curHd = GameRunningData.Instance.BattleAllPartners[i];
            if (curHd.EquipIndex != -1)
            {
                resu.Add(curHd);
            }
        }

        // With zero or one deployed partner, the result is padded to two entries so each index
        // matches its slot, e.g. one partner in slot 1 gives [null, partner]; with two or more,
        // the deployed entries are sorted by slot.
        if (resu.Count == 0)
        {
            resu.Add(null);
            resu.Add(null);
        }
        else if (resu.Count == 1)
        {
            if (resu[0].EquipIndex == 1)
            {
                resu.Insert(0, null);
            }
            else
            {
                resu.Add(null);
            }
        }
        else
        {
            resu.Sort(delegate(BattleHeroData w1, BattleHeroData w2) { return w1.EquipIndex - w2.EquipIndex; });
        }


        return resu;
    }


    #region 自己逻辑
    public void SetPartnerEquip(bool Equip, int heroId)
    {
        // Withdrawal happens only for a deployed partner: the first matching entry is freed and
        // the off sound plays.
        if (!Equip && GetPartnerEquip(heroId))//下阵
        {
            for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; ++i)
            {
                BattleHeroData curHd = GameRunningData.Instance.BattleAllPartners[i];
                if (Util.GetOriginalIDEqual(curHd.HeroId, heroId))
                {
                    curHd.EquipIndex = -1;
                    break;
                }
            }

            AudioManager.PlaySound(AudioManager.CharacterOffFilePath, 0.1f, 1f);
        }
        else if (Equip && !GetPartnerEquip(heroId)) // 上阵
        {
            List<BattleHeroData> tlist = GetPartnerEquiped();

            int lastFreeIndex = -1;//没有在 伙伴位置上出战的时候 找一个上战的位置

            // Slot choice: slot 0 when it is free; otherwise the slot the single deployed partner
            // does not hold; with both slots taken, whoever holds slot 1 is withdrawn and the new
            // partner takes slot 1.
            if (tlist[0] == null)
            {
                lastFreeIndex = 0;
            }
            else if (tlist[1] == null)
            {
                lastFreeIndex = tlist[0].EquipIndex == 0 ? 1 : 0;
            }
            else if (tlist.Count == 2)
            {
                for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; ++i)
                {
                    BattleHeroData curHd = GameRunningData.Instance.BattleAllPartners[i];
                    if (curHd.EquipIndex == 1)//好像ui没有问题 所以就这样改吧
                    {
                        curHd.EquipIndex = -1;
                    }
                }
                lastFreeIndex = 1;
            }
            for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; ++i)
            {
                BattleHeroData curHd = GameRunningData.Instance.BattleAllPartners[i];
                if (Util.GetOriginalIDEqual(curHd.HeroId, heroId))
                {
                    // Every matching entry, not just the first, is moved into the chosen slot,
                    // after WeaponControler releases its first weapon from any hero weapon equip.
                    WeaponControler.Instance.RemoveHeroWeaponEquip(curHd.Weapons[0].WeaponId);
                    curHd.EquipIndex = lastFreeIndex;
                }

            }
            AudioManager.PlaySound(DataManager.GetBaseHeroData(heroId).SetBattleSound, 0.1f, 1f);
            AudioManager.PlaySound(AudioManager.CharacterOnFilePath, 0.1f, 1f);
        }
        // Saves on every call, including when the request changes nothing.
        GameRunningData.Save();
    }

    public void SetPartnerEquip(int equipIndex, int heroId)
    {
        // Places a partner that is not yet deployed straight into equipIndex and withdraws any
        // other partner holding that slot; unlike the bool overload, it plays no sound and does
        // not save.
        if (GetPartnerEquip(heroId))
        {
            return;
        }
        for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; ++i)
        {
            BattleHeroData curHd = GameRunningData.Instance.BattleAllPartners[i];
            if (Util.GetOriginalIDEqual(curHd.HeroId, heroId) && curHd.EquipIndex != -1)
            {
                return;
            }

            if (Util.GetOriginalIDEqual(curHd.HeroId, heroId))
            {
                curHd.EquipIndex = equipIndex;
                WeaponControler.Instance.RemoveHeroWeaponEquip(curHd.Weapons[0].WeaponId);
            }
            else
            {
                // Another partner occupying the target slot is withdrawn, so the slot ends with
                // one occupant.
                if (curHd.EquipIndex == equipIndex)
                {
                    curHd.EquipIndex = -1;
                }
            }
        }
    }

    public bool GetPartnerEquip(int heroId)
    {
        foreach (BattleHeroData curData in GameRunningData.Instance.BattleAllPartners)
        {
            if (Util.GetOriginalIDEqual(curData.HeroId, heroId) && curData.EquipIndex != -1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first matching entry, or null when the hero is not in the roster.
    /// </summary>
    public BattleHeroData GetParnterBattleData(int heroId)
    {
        foreach (BattleHeroData curData in GameRunningData.Instance.BattleAllPartners)
        {
            if (Util.GetOriginalIDEqual(curData.HeroId, heroId))
            {
                return curData;
            }
        }

        return null;
    }

    public void SetPartnerChangeWeapon(int heroId, int weaponid)
    {

        foreach (BattleHeroData curData in GameRunningData.Instance.BattleAllPartners)
        {
            if (Util.GetOriginalIDEqual(curData.HeroId, heroId))
            {
                // Replaces the whole weapon array of the first matching partner, leaving only the
                // new weapon in slot 0; nothing is saved here and no match means no change.
                curData.Weapons = new BattleWeapon[3] { new BattleWeapon() { WeaponId = weaponid }, null, null };
                return;
            }
        }
    }
 
    public bool HavePartnerCanEquip()
    {
        bool result = false;
        List<BattleHeroData> tPartnerList = GameRunningData.Instance.BattleAllPartners;
        foreach (BattleHeroData battleHeroData in tPartnerList)
        {
            // True when at least one partner is not deployed; an empty roster gives false.
            if (battleHeroData.EquipIndex == -1)
            {
                result = true;
            }
        }
        return result;
    }
 #endregion


  
}
