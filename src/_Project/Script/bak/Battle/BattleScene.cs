/*
 * Runs one battle level as a scene-wide singleton. Start loads the level record and adds the quest
 * and stage objective components, spawns the fighting hero and an optional resting hero, and adds
 * one enemy spawner component per spawner row that survives the difficulty and probability checks.
 * During play, Update counts play time while the hero can act and keeps the resting hero on top of
 * the fighter. Broadcast listeners react to character deaths, quest completion and battle
 * completion. The battle ends through Complete, which pays out loot and then reloads, opens a
 * guide or shows the stats panel; GameOver sends a defeat through the resurrection gift offer
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleScene : MonoBehaviour
{
    /// <summary>
    /// Added as a component in LoadLevel, which sets both its main objective and its stage
    /// objective.
    /// </summary>
    public Quest quest;
    /// <summary>
    /// Parent of spawned enemies; enemy queries, loot searches and the resurrection fighter all
    /// work under this transform.
    /// </summary>
    public Transform enemiesRoot;//搜索根节点
    public Transform otherObjectRoot;
    /// <summary>
    /// Grows only while the hero is alive, not ignoring updates and not in the DaoSkill or Breaking
    /// state; values under 2 are passed to the camera follower on each Init.
    /// </summary>
    public float PlayTime;
    public int _fireCounter;//子弹发射量.
    public int _hitCounter;//击中量. 
    public int maxCombo;
    public float lastBreakTime;

    /// <summary>
    /// Clamp range for FightingBuff: at most 10% below and 100% above the recommended fighting
    /// value.
    /// </summary>
    private float FightingBuffMax = 1f;
    private float FightingBuffMin = -0.1f;
    public float FightingHardDamageRatio = 0.7f;
    public float FightingHardTakeDamageRatio = 0.5f;
    public float FightingEasyDamageRatio = 1.8f;
    public float FightingEasyTakeDamageRatio = -0.8f;

    public Character hero;
    public LevelData levelData;
    public bool isComplete;//游戏是否已结束
    /// <summary>
    /// Set by KillAllenemies and cleared only in Start, so kill effects and achievement counts stop
    /// for the rest of the battle once it is set.
    /// </summary>
    private bool KillAllenemiesFlag = false;   //杀死所有敌人的标志位
    /// <summary>
    /// Relative gap between the team's total fighting value and the level's recommended value,
    /// clamped by the two limits above; forced to 0 in endless levels.
    /// </summary>
    public float FightingBuff;

    public Vector2 heroMoveRangeCorrrect = new Vector2(0, 0);
    public List<Zombie> currBreakZombie = new List<Zombie>();

    //掉落的武装
    public int LootWeaponID;


    /// <summary>
    /// Assigned in Awake, so the most recently awakened scene owns Instance.
    /// </summary>
    private static BattleScene _instance;
    public static BattleScene Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Stage-level objective, created in LoadLevel as the endless variant when the main objective
    /// is endless.
    /// </summary>
    private QuestObjective_Stage questObjective_stage;
    public int currHeroStage;
    //主角移动范围
    public float moveRangeYMin = 0;
    public float moveRangeYMax = 0;

    public Trap_PoisonGas scenePoisonGas;
    public PoisionGas_Scene scenePoisionGas_Scene;

    //战斗誓死场景的曝光陷阱
    public Trap_LightScreen lightScreen;
    /// <summary>
    /// Counts calls to GameOver in this battle; Start resets it.
    /// </summary>
    public int heroDieTime = 0;
    public const int LEVEL_TYPE_BOSS = LevelData.TYPE_BOSS_ASSIGN;//Boss关（复活礼包按此区分）
    /// <summary>
    /// SwitchHero swaps these two references; the resting one is hidden by scale and has its
    /// collider off.
    /// </summary>
    private GameObject _heroFighting;   //当前出战的英雄
    private GameObject _heroRest;       //休息中的英雄

    public List<Character> partner = new List<Character>();
    public GameObject HeroRest
    {
        get { return _heroRest; }
        set { _heroRest = value; }
    }

    /// <summary>
    /// Timer and counter together detect rapid kills: Update clears both every 0.2 seconds, so the
    /// counter only reaches 5 when five deaths land inside one window.
    /// </summary>
    private float _slowEffectTimer = 0;
    private int _slowEffectCounter = 0;
    /// <summary>
    /// Adds 0.2% per combo step: a combo of 50 gives 1 + 0.002 * 50 = 1.1.
    /// </summary>
    public float comboDamageScale
    {
        get
        {
            return 1 + .002f * Combo.ComboCounter;
        }
    }

    /// <summary>
    /// Returns 1 before any shot is fired to avoid dividing by zero; otherwise hits over shots,
    /// e.g. 30 / 40 = 0.75.
    /// </summary>
    public float HitRate
    {
        get
        {
            if (_fireCounter == 0)
            {
                return 1f;
            }
            return (float)_hitCounter / (float)_fireCounter;
        }
    }

    /// <summary>
    /// Loads the saved running data here so that Start, which reads GameRunningData.Instance, finds
    /// it ready.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 30;

        GameRunningData.Load();
        _instance = this;
    }

    /// <summary>
    /// Each listener added here is released in OnDisable with the same message name and handler.
    /// </summary>
    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.QUEST_FINISH.ToString(), OnQuestFinish);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_COMPLETE.ToString(), ShowBattleStats);
    }

    /// <summary>
    /// Resets the per-battle counters before LoadLevel; InitTeam must run after LoadLevel because
    /// it places the hero at levelData.StartX.
    /// </summary>
    void Start()
    {
        isComplete = false;
        heroDieTime = 0;
        goldTemp = 0;
        gemTemp = 0;
        slbTemp = 0;
        KillAllenemiesFlag = false;
        BattleUIController.Instance.partner2LifeBar_empty.SetActive(false);
        BattleUIController.Instance.partnerLifeBar_empty.SetActive(false);
        LoadLevel();
        InitTeam();

        // Endless levels add no spawners here.
        if (levelData.Type != LevelData.TYPE_ENDLESS)
        {
            // Hard levels read their spawner rows under an id mapped from the level id; other
            // types use the level id directly.
            int idx = levelData.Type == LevelData.TYPE_HARD ? Util.GeHardLevelSpawnID(levelData.Id) : levelData.Id;
            foreach (LevelSpawnerData data in DataManager.GetLevelSpawners(idx).Objects)
            {
                // Rows marked 1 are skipped in hard levels and rows marked 2 in normal levels; any
                // other mark, or any other level type, keeps the row.
                if (levelData.Type == LevelData.TYPE_HARD)
                {
                    if (data.NormalOrHard == 1)
                    {
                        continue;
                    }
                }
                else if (levelData.Type == LevelData.TYPE_NORMAL)
                {
                    if (data.NormalOrHard == 2)
                    {
                        continue;
                    }
                }

                // Probability acts as a spawn chance: with 0.3 the row is kept about 30% of the
                // time, and with 1 or more it is always kept.
                if (UnityEngine.Random.value > data.Probability)
                {
                    continue;
                }
                // Each kept row gets its own spawner component on this GameObject, parented to
                // enemiesRoot.
                CharacterSpawner spawner = gameObject.AddComponent<CharacterSpawner>();
                spawner.parent = enemiesRoot;
                spawner.data = data;
            }
        }
        // Announces stage 0 as complete at battle start.
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(), 0);

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        
        StartGuide();
        
        // From level 2 on, one random index picks both the voice clip and the matching tip text.
        if (levelData.Id >= 2)
        {
            int idx = Random.Range(0, GlobalText.TipEnterBattle.Length);
            AudioManager.PlaySound2(AudioManager.GirlTip1001_1002[idx], 0.1f, 1f);
            Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), GlobalText.TipEnterBattle[idx]);
        }
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.QUEST_FINISH.ToString(), OnQuestFinish);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_COMPLETE.ToString(), ShowBattleStats);
    }

    /// <summary>
    /// Resets time scale to 1, then opens the guide of the first guide record whose LevelStart
    /// matches this level, if any.
    /// </summary>
    private void StartGuide()
    {
        TimeManager.SetTimeScale(1f);
        foreach (GuideData data in DataManager.GuideDatas.Objects)
        {
            if (levelData.Id == data.LevelStart)
            {
                Util.OpenGuide(data.ZoneId);
                break;
            }
        }
    }

    /// <summary>
    /// Fills levelData from the current level id and derives the movement range, FightingBuff,
    /// music and quest components from it.
    /// </summary>
    private void LoadLevel()
    {
        levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        //主角移动范围
        moveRangeYMin = levelData.MoveRangeYMin;
        moveRangeYMax = levelData.MoveRangeYMax;
        // Example: a total of 1500 against a recommended 1000 gives 0.5; 800 gives -0.2, which the
        // clamp raises to -0.1; 3000 gives 2, which the clamp lowers to 1.
        FightingBuff = (FightingControler.GetAllFighting() - levelData.RecommendedFighting) * 1f / levelData.RecommendedFighting;
        FightingBuff = Mathf.Clamp(FightingBuff, FightingBuffMin, FightingBuffMax);
        if (levelData.Type == LevelData.TYPE_ENDLESS)
        {
            FightingBuff = 0;
        }

        if (levelData.Type != LevelData.TYPE_ENDLESS)
        {
            // Starts from a random track, replaces it with the street's own track when its
            // original id is in range, and uses the boss track for boss-assign levels regardless.
            string bgMusic = AudioManager.BattleBgMusicFilePath[Random.Range(0, AudioManager.BattleBgMusicFilePath.Length)];
            int originalId = Util.GetOriginalID(levelData.StreetId);
            if (originalId < AudioManager.BattleBgMusicFilePath.Length)
            {
                bgMusic = AudioManager.BattleBgMusicFilePath[originalId];
            }
            if (levelData.Type == LevelData.TYPE_BOSS_ASSIGN)
            {
                bgMusic = AudioManager.EndlessBossFilePath;
            }

            AudioManager.Instance.PlayMusic(bgMusic, 0.5f);
        }

        quest = gameObject.AddComponent<Quest>();
        // The objective component type is resolved by name from "QuestObjective_" plus the level's
        // objective type, so that string must match a class name.
        QuestObjective questObjective = gameObject.AddComponent(System.Type.GetType("QuestObjective_" + levelData.QuestObjectiveType)) as QuestObjective;
        questObjective.Init(levelData.QuestObjectiveTarget, levelData.QuestObjectiveParam);
        // Endless runs start at the selected floor minus one.
        if (questObjective is QuestObjective_EndLess)
        {
            questObjective_stage = gameObject.AddComponent<QuestObjective_StageForEndless>();

            (questObjective as QuestObjective_EndLess).currStage = EndlessQuestUIControler.currSelectCeng - 1;
            // Restores 80% of the saved score for that floor with integer math: 1005 saved gives
            // 804.
            int score = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString() + (EndlessQuestUIControler.currSelectCeng - 1), 0);
            (questObjective as QuestObjective_EndLess).score = score * 8 / 10;
            // Example: floor 11 gives a kill number of 60 and (11 - 1) / 10 = 1 pending endless
            // currency; floor 9 gives 0 currency.
            BattleUIController.Instance.weaponjiaBei.KillNumber = (EndlessQuestUIControler.currSelectCeng - 1) * 6;

            GetLootGoldGemSLBTemp(0, 0, (EndlessQuestUIControler.currSelectCeng - 1) / 10);
        }
        else
        {
            questObjective_stage = gameObject.AddComponent<QuestObjective_Stage>();
        }
        quest.objectives = questObjective;
        // Both settings are comma-separated integer lists that feed the stage objective.
        int[] stageTargets = Util.GetIntArrayFromString(levelData.StageQuestObjectiveTarget, ',');
        int[] cameraRangeX = Util.GetIntArrayFromString(levelData.CameraRangeX, ',');
        // Only survive objectives get a 3 second countdown.
        float countDown = questObjective is QuestObjective_Survive ? 3f : 0;
        questObjective_stage.Init(stageTargets, cameraRangeX, countDown);
        quest.objectives_stage = questObjective_stage;
    }
    /// <summary>
    /// Team slot 1 is always the fighting hero; slot 0 is the optional resting hero.
    /// </summary>
    private void InitTeam()
    {
        BattleHeroData heroData_Fighting = GameRunningData.Instance.BattleHeroTeam[1];
        BattleHeroData heroData_Rest = null;
        InitHeroRoot(heroData_Fighting.HeroId, heroData_Fighting.Weapons, ref _heroFighting);
        hero = _heroFighting.GetComponent<Character>();
        RefreshHeroInfoUI(heroData_Fighting.HeroId);
        _heroFighting.transform.position = new Vector3(levelData.StartX, -.5f, 0);
        CameraManager.Instance.CameraFollower.Init(_heroFighting.transform, PlayTime < 2);

        if (GameRunningData.Instance.BattleHeroTeam.ContainsKey(0))
        {
            BattleUIController.Instance.BtnSwitchHero.gameObject.SetActive(true);
            heroData_Rest = GameRunningData.Instance.BattleHeroTeam[0];
            InitHeroRoot(heroData_Rest.HeroId, heroData_Rest.Weapons, ref _heroRest);
            // The resting hero is shrunk out of view, shown only as a head icon on the switch
            // button, and has its collider off so it takes no hits.
            if (HeroRest != null)
            {
                SetHeroVisible(HeroRest, false);
                HeroData tempHeroData = DataManager.GetBaseHeroData(HeroRest.GetComponent<Hero>().id);
                Transform head = PoolManager.Instance.BorrowResource(tempHeroData.PrefabHeadPath).transform;
                BattleUIController.Instance.BtnSwitchHero.Find("Head").DestroyAllChild();
                BattleUIController.Instance.BtnSwitchHero.Find("Head").AttachChild(head, true);
                foreach (UI2DSprite each in head.GetComponentsInChildren<UI2DSprite>())
                {
                    // Raises each head sprite's depth by 11 so it draws above the button it is
                    // attached to.
                    each.depth += 11;
                }
                HeroRest.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        else
        {
            // With no slot 0, the switch button is hidden and SwitchHero must not be called.
            HeroRest = null;
            BattleUIController.Instance.BtnSwitchHero.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds a temporary resting hero from base hero data, using the favorite weapon and the two
    /// configured weapons; an unknown hero id does nothing.
    /// </summary>
    public void AddTeammateTemp(int heroId)
    {
        HeroData tempheroData = DataManager.GetBaseHeroData(heroId);
        if (tempheroData != null)
        {
            BattleHeroData heroData_Rest = new BattleHeroData();
            heroData_Rest.HeroId = tempheroData.Id;
            heroData_Rest.Weapons = new BattleWeapon[3];
            heroData_Rest.Weapons[0] = new BattleWeapon { WeaponId = tempheroData.FavoriteWeaponID };
            heroData_Rest.Weapons[1] = new BattleWeapon { WeaponId = tempheroData.Weapon1ID };
            heroData_Rest.Weapons[2] = new BattleWeapon { WeaponId = tempheroData.Weapon2ID };

            BattleUIController.Instance.BtnSwitchHero.gameObject.SetActive(true);
            // Overwrites any earlier resting hero reference with the new one.
            InitHeroRoot(heroData_Rest.HeroId, heroData_Rest.Weapons, ref _heroRest);
            if (HeroRest != null)
            {
                SetHeroVisible(HeroRest, false);
                HeroData inheroData = DataManager.GetBaseHeroData(HeroRest.GetComponent<Hero>().id);
                Transform head = PoolManager.Instance.BorrowResource(inheroData.PrefabHeadPath).transform;
                BattleUIController.Instance.BtnSwitchHero.Find("Head").DestroyAllChild();
                BattleUIController.Instance.BtnSwitchHero.Find("Head").AttachChild(head, true);
                foreach (UI2DSprite each in head.GetComponentsInChildren<UI2DSprite>())
                {
                    each.depth += 11;
                }
                HeroRest.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Needs a resting hero: with none, the first GetComponent call on the swapped-in null throws.
    /// </summary>
    public void SwitchHero()
    {
        GameObject temp = HeroRest;
        HeroRest = _heroFighting;
        _heroFighting = temp;
        HeroRest.GetComponent<BoxCollider2D>().enabled = false;
        _heroFighting.GetComponent<BoxCollider2D>().enabled = true;
        // The incoming hero takes the outgoing hero's position, so the handover happens on the
        // spot.
        _heroFighting.transform.position = HeroRest.transform.position;
        SetHeroVisible(HeroRest, false);
        SetHeroVisible(_heroFighting, true);
        CameraManager.Instance.CameraFollower.Init(_heroFighting.transform, PlayTime < 2);
        hero = _heroFighting.GetComponent<Character>();
        RefreshHeroInfoUI(hero.id);
        // Each living Zombie picks its target again so it turns to the new fighter.
        Character[] enemies = GetEnemies();
        for (int idx = 0; idx < enemies.Length; idx++)
        {
            if (!enemies[idx].Dying && enemies[idx] is Zombie)
            {
                enemies[idx].target = enemies[idx].FindTarget();
            }
        }
    }
    /// <summary>
    /// Hides a hero by dividing its scale by 100 and shows it by multiplying back, instead of
    /// deactivating it; the thresholds on x keep repeated hide or show calls from scaling twice.
    /// </summary>
    private void SetHeroVisible(GameObject heroGo, bool isShow)
    {
        if (isShow)
        {
            if (heroGo.transform.localScale.x < 0.01)
            {
                heroGo.transform.localScale = new Vector3(heroGo.transform.localScale.x * 100, heroGo.transform.localScale.y * 100, heroGo.transform.localScale.z * 100);
            }
        }
        else
        {
            if (heroGo.transform.localScale.x > 0.01)
            {
                heroGo.transform.localScale = new Vector3(heroGo.transform.localScale.x / 100, heroGo.transform.localScale.y / 100, heroGo.transform.localScale.z / 100);
            }
        }
    }
    /// <summary>
    /// Borrows the hero prefab from the pool, sets the id before Init, and rebuilds its weapon
    /// list.
    /// </summary>
    private void InitHeroRoot(int heroId, BattleWeapon[] Weapons, ref GameObject heroObj)
    {
        heroObj = PoolManager.Instance.BorrowResource(DataManager.GetBaseHeroData(heroId).PrefabPath);
        Character character = heroObj.GetComponent<Character>();
        character.id = heroId;
        character.Init();
        if (character.IsHero())
        {
            Hero hero_ = character as Hero;
            hero_.weaponMount.DestroyAllChild();
            hero_.weaponIndex = -1;
            hero_.weapons = new BattleWeapon[4];
            int idxTemp = 0;
            // Null entries and id 0 are skipped and the rest are packed from slot 0: input ids [0,
            // 5, 7] give slots 5, 7 and weaponIndex 0.
            for (int i = 0; i < Weapons.Length; i++)
            {
                BattleWeapon tempWeapon = Weapons[i];
                if (tempWeapon != null)
                {
                    if (tempWeapon.WeaponId != 0)
                    {
                        WeaponData tempWeaponData = DataManager.GetBaseWeaponData(tempWeapon.WeaponId);
                        // Each weapon starts with a full magazine and one ammo box, whatever the
                        // input entry held.
                        hero_.weapons[idxTemp] = new BattleWeapon() { WeaponId = tempWeapon.WeaponId, Ammo = tempWeaponData.AmmoCapacity, AmmoBox = 1 };
                        if (hero_.weaponIndex < 0)
                        {
                            hero_.weaponIndex = idxTemp;
                        }
                        idxTemp++;
                    }
                }
            }
            hero_.InitWeapon();
            //误差分析
            hero_.m_DamageOutput = 0;
            hero_.m_DamageOutputTimes = 0;
            hero_.m_TakeDamage = 0;
            hero_.m_TakeDamageTimes = 0;
        }
        // A heavy, high-drag body with fixed rotation and no gravity, so the hero neither falls
        // nor spins.
        Rigidbody2D body = NGUITools.AddMissingComponent<Rigidbody2D>(heroObj);
        body.mass = 100;
        body.drag = 100;
        body.fixedAngle = true;
        body.gravityScale = 0;
    }
    /// <summary>
    /// Reads name, level, head and cooldowns by heroId but the life bar from the current hero
    /// field, so hero must already be the Hero being shown.
    /// </summary>
    private void RefreshHeroInfoUI(int heroId)
    {
        HeroData heroData = DataManager.GetBaseHeroData(heroId);
        Hero hero_ = this.hero as Hero;
        hero_.lifeBar.subsidiaryLifebar = BattleUIController.Instance.lifeBar;
        // Passes the current life fraction, e.g. 300 of 600 life gives 0.5.
        hero_.lifeBar.subsidiaryLifebar.Init(hero_.defenceType, hero_.life / hero_.lifeMax);
        Transform head = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath).transform;
        BattleUIController.Instance.avatar.DestroyAllChild();
        BattleUIController.Instance.avatar.AttachChild(head, true);
        foreach (UI2DSprite each in head.GetComponentsInChildren<UI2DSprite>())
        {
            each.depth += 11;
        }
        BattleUIController.Instance.level.text = "LV." + Util.GetLevel(heroId);
        BattleUIController.Instance.RoleName.text = heroData.Name;

        Transform ultimateSkillButtonRoll = BattleUIController.Instance.DaZhao_RollButton.transform.FindChild("Root");
        ultimateSkillButtonRoll.SetChildActive(heroData.PrefabName);
        BattleUIController.Instance.daoButton.transform.FindChild("Root").SetChildActive(heroData.PrefabName);
        // Asks weapon buttons 1 and 2 to refresh for the new hero.
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 1);
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 2);
        hero_.PartnerPos1 = Vector3.zero;
        // Puts the resting hero's head on the switch button, if there is one.
        if (HeroRest != null)
        {
            HeroData tempHeroData = DataManager.GetBaseHeroData(HeroRest.GetComponent<Hero>().id);
            Transform head2 = PoolManager.Instance.BorrowResource(tempHeroData.PrefabHeadPath).transform;
            BattleUIController.Instance.BtnSwitchHero.Find("Head").DestroyAllChild();
            BattleUIController.Instance.BtnSwitchHero.Find("Head").AttachChild(head2, true);
            foreach (UI2DSprite each in head2.GetComponentsInChildren<UI2DSprite>())
            {
                each.depth += 11;
            }
        }
        // Restarts each skill button's cooldown roll from the hero's remaining cooldown and the
        // configured full cooldown.
        BattleUIController.Instance.Weapon1Skill_RollButton.StartRoll(hero_.GetSkillCd(HeroSkillType.Weapon1Skill), heroData.Weapon1CD);
        BattleUIController.Instance.Weapon2Skill_RollButton.StartRoll(hero_.GetSkillCd(HeroSkillType.Weapon2Skill), heroData.Weapon2CD);
        BattleUIController.Instance.DaZhao_RollButton.StartRoll(hero_.GetSkillCd(HeroSkillType.UniqueSkill), heroData.UniqueSkillCD);
        BattleUIController.Instance.RefreshSkillIcon();
    }
    /// <summary>
    /// Takes an already created hero object. If its type is TYPE_HERO, the first one becomes the
    /// fighter at the level start; a later one replaces the fighter, and the old fighter is moved
    /// to y = -100 as the resting hero.
    /// </summary>
    public void LoadHero(GameObject heroObj, BattleWeapon[] Weapons)
    {
        Character character = heroObj.GetComponent<Character>();
        int id = character.id;
        HeroData heroData = DataManager.GetBaseHeroData(id);
        if (heroData.Type == HeroData.TYPE_HERO)
        {
            if (hero == null)
            {
                _heroFighting = heroObj;
                hero = character;
                hero.transform.position = new Vector3(levelData.StartX, -0.5f, 0);
            }
            else
            {
                HeroRest = _heroFighting;
                _heroFighting = heroObj;
                HeroRest.transform.position = new Vector3(HeroRest.transform.position.x, -100, HeroRest.transform.position.z);
                character.transform.position = hero.transform.position;
                hero = character;
            }
            CameraManager.Instance.CameraFollower.Init(heroObj.transform, PlayTime < 2);
        }

        character.id = id;
        character.Init();
        if (character.IsHero())
        {
            Hero hero_ = character as Hero;
            hero_.weaponMount.DestroyAllChild();
            hero_.weaponIndex = -1;
            // Packs weapons the same way as InitHeroRoot, into an array of 3 here.
            hero_.weapons = new BattleWeapon[3];
            int idxTemp = 0;
            for (int i = 0; i < Weapons.Length; i++)
            {
                BattleWeapon tempWeapon = Weapons[i];
                if (tempWeapon != null)
                {
                    if (tempWeapon.WeaponId != 0)
                    {
                        WeaponData tempWeaponData = DataManager.GetBaseWeaponData(tempWeapon.WeaponId);
                        hero_.weapons[idxTemp] = new BattleWeapon() { WeaponId = tempWeapon.WeaponId, Ammo = tempWeaponData.AmmoCapacity, AmmoBox = 1 };
                        if (hero_.weaponIndex < 0)
                        {
                            hero_.weaponIndex = idxTemp;
                        }
                        idxTemp++;
                    }
                }
            }
            hero_.InitWeapon();
            if (heroData.Type == HeroData.TYPE_HERO)
            {
                hero_.lifeBar.subsidiaryLifebar = BattleUIController.Instance.lifeBar;
                // The life bar starts full here, unlike RefreshHeroInfoUI, which uses the current
                // life fraction.
                hero_.lifeBar.subsidiaryLifebar.Init(hero_.defenceType, 1);
                Transform head = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath).transform;
                BattleUIController.Instance.avatar.DestroyAllChild();
                BattleUIController.Instance.avatar.AttachChild(head, true);
                BattleUIController.Instance.level.text = "LV." + Util.GetLevel(id);
                foreach (UI2DSprite each in head.GetComponentsInChildren<UI2DSprite>())
                {
                    each.depth += 11;
                }

                Transform ultimateSkillButtonRoll = BattleUIController.Instance.DaZhao_RollButton.transform.FindChild("Root");
                ultimateSkillButtonRoll.SetChildActive(heroData.PrefabName);
                BattleUIController.Instance.daoButton.transform.FindChild("Root").SetChildActive(heroData.PrefabName);
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 1);
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 2);
                hero_.PartnerPos1 = Vector3.zero;
            }
            else if (heroData.Type == HeroData.TYPE_TEAMMATE)
            {

            }
            //误差分析
            hero_.m_DamageOutput = 0;
            hero_.m_DamageOutputTimes = 0;
            hero_.m_TakeDamage = 0;
            hero_.m_TakeDamageTimes = 0;
        }
        Rigidbody2D body = NGUITools.AddMissingComponent<Rigidbody2D>(heroObj);
        body.mass = 100;
        body.drag = 100;
        body.fixedAngle = true;
        body.gravityScale = 0;
        // Clears any pending dropped weapon id.
        LootWeaponID = -1;
    }

    /// <summary>
    /// Returns every active Character under enemiesRoot, dying ones included; callers filter them.
    /// </summary>
    public Character[] GetEnemies()
    {
        return enemiesRoot.GetComponentsInChildren<Character>();
    }

    /// <summary>
    /// Maps the hero's position through its layer camera to screen space, then back into the world
    /// at depth 1 with the main camera, and hands that point to every gold pickup under
    /// enemiesRoot.
    /// </summary>
    public void GetGoldInScreen()
    {
        Loot_Gold[] loots = enemiesRoot.GetComponentsInChildren<Loot_Gold>();
        if (loots == null)
        {
            return;
        }

        GameObject _go = hero.gameObject;
        Camera cam = NGUITools.FindCameraForLayer(_go.layer);
        Vector3 pos = cam.WorldToScreenPoint(_go.transform.position);

        pos.z = 1f;
        pos = Camera.main.ScreenToWorldPoint(pos);

        foreach (var aLoot in loots)
        {
            aLoot.GoldInScreen(pos, 100f);
        }
    }

    /// <summary>
    /// Same mapping as GetGoldInScreen, applied to gem pickups.
    /// </summary>
    public void GetGemInScreen()
    {
        Loot_Gem[] loots = enemiesRoot.GetComponentsInChildren<Loot_Gem>();
        if (loots == null)
        {
            return;
        }

        GameObject _go = hero.gameObject;
        Camera cam = NGUITools.FindCameraForLayer(_go.layer);
        Vector3 pos = cam.WorldToScreenPoint(_go.transform.position);

        pos.z = 1f;
        pos = Camera.main.ScreenToWorldPoint(pos);

        foreach (var aLoot in loots)
        {
            aLoot.GemInScreen(pos, 100f);
        }
    }

    /// <summary>
    /// Runs for every character death broadcast. It is ignored once the battle is complete, after
    /// KillAllenemies, or while the hero is dying.
    /// </summary>
    void OnKillZombie(Character param)
    {
        if (isComplete || KillAllenemiesFlag || hero.Dying)
        {
            return;
        }
        _slowEffectCounter++;
        // The fifth death inside one 0.2 second window, or any boss or elite death, triggers the
        // slow-motion zoom and clears the counter.
        if (_slowEffectCounter >= 5)
        {
            _slowEffectTimer = 0;
            _slowEffectCounter = 0;
            CameraManager.Instance.SlowAndZoomIn(.2f, param.transform.position, 1.5f, 2f);
        }
        else if (param.type == (int)CharacterType.BossZombie || param.type == (int)CharacterType.EliteZombie)
        {
            _slowEffectTimer = 0;
            _slowEffectCounter = 0;
            CameraManager.Instance.SlowAndZoomIn(.2f, param.transform.position, 1.5f, 2f);
        }

        // Only zombies count toward the kill achievement, and bosses also count toward the boss
        // achievement.
        if (param.IsZombie())
        {
            GameRunningData.Instance.AchievementKill++;
            if (param.type == (int)CharacterType.BossZombie)
            {
                GameRunningData.Instance.AchievementBoss++;
            }
        }
    }

    void Update()
    {
        // Ends each 0.2 second kill window; see _slowEffectCounter.
        _slowEffectTimer += Time.deltaTime;
        if (_slowEffectTimer > 0.2f)
        {
            _slowEffectTimer = 0;
            _slowEffectCounter = 0;
        }

        Hero hero_ = hero as Hero;
        if (hero_ == null) return;
        if (!hero_.ignoreUpdate && !hero_.Dying)
        {
            if (hero_.heroState != HeroState.DaoSkill)
            {
                if (hero_.heroState != HeroState.Breaking)
                {
                    float lastPlayTime = PlayTime;
                    PlayTime += Time.deltaTime;
                    // Fires once per whole second crossed, e.g. going from 4.95 to 5.02.
                    if (((int)lastPlayTime) < ((int)PlayTime))
                    {
                        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_PLAY_TIME_TICK.ToString());
                    }
                }
            }
        }
        // Keeps the hidden resting hero on the fighter so a switch or a camera jump finds it in
        // place.
        if (_heroFighting != null && HeroRest != null)
        {
            HeroRest.transform.position = _heroFighting.transform.position;
        }
    }

    /// <summary>
    /// Stops this component's coroutines and marks the battle over, so later death broadcasts are
    /// ignored.
    /// </summary>
    private void Clear()
    {
        StopAllCoroutines();
        isComplete = true;
    }

    /// <summary>
    /// Boss objectives also kill the remaining zombies before completing; Escape objectives do not
    /// complete here.
    /// </summary>
    public void OnQuestFinish()
    {
        AudioManager.PlaySound(GetHero().heroData.BattleWinSound, 0.1f, 1f);
        if (quest.objectives is QuestObjective_Gold)
        {
            Complete(true, 3f);
        }
        else if (quest.objectives is QuestObjective_Boss)
        {
            KillAllenemies(true);
            Complete(true, 3f);
        }
        else if (quest.objectives is QuestObjective_Escape)
        {
        }
        else
        {
            Complete(true, 3f);
        }
    }
    /// <summary>
    /// Loot collected during the battle and paid out later; Start resets all three.
    /// </summary>
    private int goldTemp = 0;
    private int gemTemp = 0;
    private int slbTemp = 0;
    public void GetLootGoldGemSLBTemp(int gold, int gem, int slb)
    {
        goldTemp += gold;
        gemTemp += gem;
        slbTemp += slb;
    }    
    /// <summary>
    /// Pays all three pending amounts without clearing them; Complete pays only gold and zeroes it.
    /// </summary>
    public void GetLootGoldGemSLB()
    {
        Util.GetItem(Item_Type.Gold, 0, goldTemp, false);
        Util.GetItem(Item_Type.Gem, 0, gemTemp, false);
        Util.GetItem(Item_Type.EndlessGold, 0, slbTemp, false);
    }
    /// <summary>
    /// Spawns the aircraft prefab under otherObjectRoot, named after the last path segment;
    /// "Prefabs/Plane" gives pos 7, len 5 and "Plane". If a child with that name already exists,
    /// nothing happens.
    /// </summary>
    public void ShowPlane(float posx = 0, bool isYZero = false)
    {
        string str = PoolManager.CompleteAircraftFilePath;
        str = str.Replace("\\", "/");
        int pos = str.LastIndexOf("/");

        int len = str.Length - pos - 1;
        string name = str.Substring(pos + 1, len);
        Transform oldPlane = otherObjectRoot.FindChild(name);
        if (oldPlane != null)
        {
            return;
        }
        // posx 0 means use the hero's x.
        if (posx == 0)
        {
            posx = hero.transform.position.x;
        }
        float yy = 0;
        if (!isYZero)
        {
            // Places the plane on the side with more room: the top edge, or the bottom edge plus
            // 0.8; isYZero puts it at y = 0.
            float spaceAbove = hero.moveRange.yMax - hero.transform.position.y;
            float spaceBelow = hero.transform.position.y - hero.moveRange.yMin;
            yy = spaceAbove > spaceBelow ? hero.moveRange.yMax : hero.moveRange.yMin + .8f;
        }
        oldPlane = PoolManager.Instance.BorrowResource(str).transform;
        oldPlane.name = name;
        otherObjectRoot.AttachChild(oldPlane, false);
        oldPlane.transform.SetX(posx);
        oldPlane.transform.SetY(yy);
    }

    /// <summary>
    /// Level 0 returns to the main menu and any other level to the level scene.
    /// </summary>
    public void Back()
    {
        Clear();
        if (GameRunningData.Instance.LevelId == 0)
        {
            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.MainMenu);
        }
        else
        {
            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
        }
    }

    /// <summary>
    /// On a win, shows the light effect except for survive, escape and gold objectives, pulls
    /// visible gold and gems toward the hero, and pays pending gold once.
    /// </summary>
    public void Complete(bool win, float delayTime = 0)
    {
        if (win)
        {
            if (levelData.QuestObjectiveType.Equals(LevelData.QUEST_TYPE_Survive))
            {
            }
            else if (levelData.QuestObjectiveType.Equals(LevelData.QUEST_TYPE_Escape))
            {

            }
            else if (levelData.QuestObjectiveType.Equals(LevelData.QUEST_TYPE_Gold))
            {

            }
            else
            {
                GameObject lightEffect = PoolManager.Instance.BorrowResource(PoolManager.WinLightFilePath);
                lightEffect.GetComponentInChildren<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.WinLightFilePath];
                lightEffect.GetComponentInChildren<PlayOnceAnimation>().returnObj = lightEffect;
                lightEffect.transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
                lightEffect.transform.localScale = Vector3.one;
            }
            GetGoldInScreen();
            GetGemInScreen();
            Util.GetItem(Item_Type.Gold, 0, goldTemp, false);
            goldTemp = 0;
        }
        // Level -1 saves and reloads the battle scene with LevelId -1 + 1 = 0, skipping the stats
        // panel.
        if (levelData.Id == -1)
        {
            GameRunningData.Instance.CurrLevel = levelData.Id;
            GameRunningData.Instance.LevelId = GameRunningData.Instance.CurrLevel + 1;
            GameRunningData.Save();
            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
        }
        else if (win)
        {
            bool hadTraced = false;
            foreach (GuideData data in DataManager.GuideDatas.Objects)
            {
                if (data.LevelEnd == levelData.Id)
                {
                    // A level-end guide that opens replaces the stats panel.
                    hadTraced = Util.OpenGuide(data.ZoneId);
                    break;
                }
            }
            if (!hadTraced)
            {
                // Invoke is called by method name, so renaming ShowBattleStats breaks this delayed
                // call.
                Invoke("ShowBattleStats", delayTime);
            }
        }
        else
        {
            ShowBattleStats();
        }
    }

    /// <summary>
    /// Also the handler for the battle complete broadcast; it ends the battle before opening the
    /// stats panel.
    /// </summary>
    private void ShowBattleStats()
    {
        Clear();
        (HudManager.Instance.OpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).Show();
    }

    public void GameOver()
    {
        // When the objective has already failed, the resurrection offer is skipped and the battle
        // ends as a loss.
        heroDieTime++;
        if (quest.objectives.isFailed)
        {
            CallbackBuyRseurrectionFailed(null);
        }
        else
        {
            // The closing callback treats a dismissed offer as a failed purchase.
            GiftControler.Instance.ShowFuHuoGift(null, () =>
            {
                CallbackBuyRseurrectionFailed(null);
            });
        }
    }

    /// <summary>
    /// Hides the hero, then completes the battle as a loss with no delay.
    /// </summary>
    public void CallbackBuyRseurrectionFailed(BuyData _item)
    {
        hero.gameObject.SetActive(false);
        Complete(false);
    }

    /// <summary>
    /// Spawns the resurrection fighter under enemiesRoot; endless levels scale its bomb damage by
    /// the current stage, e.g. 200 * 1.5 = 300.
    /// </summary>
    public void CallbackBuyRseurrectionSuccess(BuyData _item)
    {
        Transform fighterGo = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionFighterFilePath).transform;
        enemiesRoot.AttachChild(fighterGo, false);
        fighterGo.GetComponent<ResurrectionFighter>().Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionFighterFilePath]);
        float damage = levelData.FighterBombDamage;
        if (levelData.Type == LevelData.TYPE_ENDLESS)
        {
            QuestObjective_StageForEndless currQuestObjective_stage = quest.objectives_stage as QuestObjective_StageForEndless;
            damage *= currQuestObjective_stage.levelData.DamageScale;
        }
        fighterGo.GetComponent<ResurrectionFighter>().Show(8, 0.6f, 0.2f, damage);
    }

    /// <summary>
    /// Revives the fighter, refills the resting hero's life, and knocks back living zombies inside
    /// a box 4 wide and 3 high on each side of the hero: offsets (3.5, -2) are hit, (4.5, 0) are
    /// not.
    /// </summary>
    public void Rseurrection()
    {
        (hero as Hero).Resurrection();
        if (_heroRest != null)
        {
            Hero heroRest = _heroRest.GetComponent<Hero>();
            heroRest.life = heroRest.lifeMax;
            heroRest.lifeBar.UpdateLifeBar(1);
        }
        CameraManager.Instance.SlowAndZoomIn(0.9f, hero.transform.position, 1.3f, 0.6f);

        Character[] enemies = GetEnemies();
        foreach (Character item in enemies)
        {
            if (item.Dying)
            {
                continue;
            }
            if (!(item is Zombie))
            {
                continue;
            }
            var direction = item.transform.position - hero.transform.position;
            if (item is Zombie && Mathf.Abs(direction.x) <= 4f && Mathf.Abs(direction.y) <= 3f)
            {
                item.Knockback(2f);
            }
        }
    }

    /// <summary>
    /// 杀死屏幕内所有的敌人
    /// </summary>
    /// <param name="onlyZombie">仅杀僵尸</param>
    public void KillAllenemies(bool onlyZombie)
    {
        // Set before the kills so OnKillZombie ignores the deaths this loop causes.
        KillAllenemiesFlag = true;
        Character[] enemies = GetEnemies();
        foreach (Character item in enemies)
        {
            if (item.Dying)
            {
                continue;
            }
            if (onlyZombie && !(item is Zombie))
            {
                continue;
            }
            item.Die();
        }
    }

    /// <summary>
    /// Returns null when the current fighter is not a Hero.
    /// </summary>
    public Hero GetHero()
    {
        return hero as Hero;

    }
}
