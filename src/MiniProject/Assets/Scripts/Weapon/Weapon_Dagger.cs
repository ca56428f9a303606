/*
 * Melee weapon for heroes: its Fire does nothing, and damage comes from callers that pass a target
 * and a 1-based attack stage to ColliderAttack. The stage selects break time and knockback from
 * per-stage arrays and, for zombies, one entry of a comma-separated hit effect list. The second
 * ColliderAttack then deals the damage and shows the hit. updateUI refreshes the knockback array
 * from data and precomputes the unique skill damage, which replaces normal damage while the battle
 * hero is in the DaoSkill state.
 */
using UnityEngine;
using System;
using Broadcast;

//角色的通用武器
public class Weapon_Dagger : Weapon_Hero
{
    /// <summary>
    /// Unique skill weapon damage plus hero damage, set by CalUniqueSkillDamage and scaled on use
    /// by UniqueSkillDamageCorrection.
    /// </summary>
    public float UniqueSkillinitDamage;
    /// <summary>
    /// Opts的击退效果
    /// </summary>
    public float[] Knockback = new float[6];

    /// <summary>
    /// Opt击晕效果
    /// </summary>
    public float[] breakTime = new float[]
    {
        1.0f, //Opt 1
        1.0f, //Opt 2
        1.0f, //Opt 3
        1.0f, //Dao
        1.0f, //Opt 4
        4.0f  //Opt 5
    };

    /// <summary>
    /// 没有匹配攻击阶段时的默认击晕时间
    /// </summary>
    public float breakTimeDZ = 1.0f;


    /// <summary>
    /// 更新击退效果Knockback
    /// </summary>
    public override void updateUI(WeaponSimpleData weaponData, WeaponUpgrades weaponUpgrades = null)
    {
        base.updateUI(weaponData, weaponUpgrades);
        // Knockback data here is a comma-separated list with one value per stage.
        this.Knockback = Util.GetFloatArrayFromString(weaponData.Knockback, ',');
        // Runs after base.updateUI, which loads the heroData that this calculation reads.
        this.CalUniqueSkillDamage();
    }

    public void ColliderAttack(Character c,int which, float damageScale)
    {
        //handle exception
        if (c != null){
            if(c.Dying)
                return;

            float _breakTime = 0;//破甲
            float _Knockback =0; //击退
            // Stages outside 1..Knockback.Length get the default break time and no knockback;
            // breakTime is indexed with the same bound, so it needs at least as many entries as
            // Knockback.
            if(which < 1 || which > this.Knockback.Length)
            {
                _breakTime = breakTimeDZ;
                _Knockback = 0;

            }else
            {
                _breakTime = breakTime[which-1];
                _Knockback =this.Knockback[which-1];
            }

            string hit = string.Empty;
            //僵尸单独处理击打特效
            if (c is Zombie)
            {
                // Only zombies get a hit effect, their own or else the weapon's; other targets get
                // none.
                hit = (c as Zombie).hitEffect;
                if (string.IsNullOrEmpty(hit))
                    hit = weaponData.HitEffectPrefab;
            }

            // A list picks the entry at which, counted from 0 unlike the stage arrays, and falls
            // back to the first on any exception: for a,b,c stage 1 gives b and stage 5 gives a.
            if(!string.IsNullOrEmpty(hit) && hit.Contains(","))
            {
                string[] hits = Util.GetStringArrayFromString(hit, ',');
                try{
                    hit= Util.GetStringArrayFromString(hit, ',')[which];        
                }catch(System.Exception){
                    hit = hits[0];
                }
            }
            ColliderAttack(c,damageScale,_breakTime,_Knockback, hit);
        }
    }

    public override void Fire(){
    }

    /// <summary>
    /// 近战武器攻击
    /// </summary>
    public void ColliderAttack(Character c,float _DaoDamageScale,float _breakTime,float _Knockback,string hit)
    {
        float attackDamage = 0;
        // Checks the state of the battle's hero, not of this weapon's holder.
        if(BattleScene.Instance.GetHero().heroState == HeroState.DaoSkill){
            attackDamage =  (UniqueSkillDamageCorrection()* _DaoDamageScale );

        }else{
            attackDamage =  (DamageCorrection() * _DaoDamageScale );
        }
        // The combo multiplier always applies; the combo count rises only for the ZhuJue type.
        c.TakeDamage(attackDamage * BattleScene.Instance.comboDamageScale, this.weaponData.AttackType, hero);

        if(hero is Hero && hero.type == (int)CharacterType.ZhuJue)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
        }

        // Break time goes through AddDaoBreakTime rather than the AddBreakTime used by the
        // direct-hit path in Weapon.
        if(c is Zombie)
        {
            (c as Zombie).AddDaoBreakTime(_breakTime);
        }

        AudioManager.PlaySound(weaponData.HitSoundPath, 0.1f, 1);
        if (!string.IsNullOrEmpty(hit))
        {
            Transform hitEffect = c.AddHitEffect("Prefab/Weapons/GunHit/" + hit, c.hitEffectPos);
            if (hitEffect != null)
            {
                Vector3 delta = c.transform.position - hero.transform.position;
                if ((delta.x > 0).Equals(c.Flipped))
                {
                    hitEffect.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    hitEffect.localScale = Vector3.one;
                }
            }
        }
        c.Freeze(weaponData.FreezingTime);
        c.Knockback(_Knockback);
    }

    private void CalUniqueSkillDamage()
    {
        // Outside battle the unique skill damage keeps its previous value.
        if (BattleScene.Instance == null)
        {
            return;
        }

        // Looks up the holder's unique skill weapon and its best owned upgrade.
        WeaponData data = DataManager.GetBaseWeaponData(DataManager.GetBaseHeroData(this.hero.id).UniqueSkillWeaponID);
        WeaponUpgrades weaponOther = WeaponControler.Instance.GetOwnMaxWeaponOtherData(data.Id, true);

        float heroUniqDamage = WeaponControler.Instance.GetCurFinalDamage(data, weaponOther, hero.id);

        this.UniqueSkillinitDamage = heroUniqDamage + HeroControler.Instance.GetCurFinalDamage(heroData);
    }

    public float UniqueSkillDamageCorrection()
    {
        float initDamage = UniqueSkillinitDamage;
        // FightingBuff at or below -0.1 uses the hard ratio, at or above 0.3 the easy ratio, and
        // otherwise 1 + buff, so 0.1 gives 1.1.
        if (BattleScene.Instance.FightingBuff <= -0.1f)
        {
            initDamage = UniqueSkillinitDamage * BattleScene.Instance.FightingHardDamageRatio;
        }
        else if (BattleScene.Instance.FightingBuff >= 0.3f)
        {
            initDamage = UniqueSkillinitDamage * BattleScene.Instance.FightingEasyDamageRatio;
        }
        else
        {
            initDamage = UniqueSkillinitDamage * (1 + BattleScene.Instance.FightingBuff);
        }

        switch (Util.GetOriginalID(weaponData.Id))
        {
            case 29:
            case 48:
            case 57:
                // For these original weapon ids damage rises 10% per 50 kills; 100 kills give a
                // factor of 1.2.
                initDamage *= 1 + BattleUIController.Instance.weaponjiaBei.KillNumber / 50 * 0.1f;
                break;
            default:
                break;
        }

        // The main hero uses its resurrection scale and teammates use the hero data's WeaponBuff.
        if (heroData.Type == HeroData.TYPE_HERO)
        {
            initDamage *= ((hero as Hero).resurrectionDamageScale);
        }
        else if (heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            initDamage *= heroData.WeaponBuff;
        }
        return initDamage;
    }
}
