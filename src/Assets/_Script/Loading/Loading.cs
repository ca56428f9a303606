/*
 * Runs the full-screen loading screen between scenes. ApplicationLoadLevel mutes audio, shows a
 * tip, resets the time scale and starts StartLoadingAnim. That coroutine first has
 * GetAllPreloadPath fill three path lists for the target scene. It then loads each listed resource
 * one frame at a time while the bar climbs to loadPercent, and starts the async scene load with
 * activation held back. It walks the bar to 100 and only then unmutes, activates the scene and
 * clears the pool. Update counts down currentShowTime, which the coroutine reads as a timeout on
 * the scene-load wait, and refreshes the tip text every mChangeTipTime seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 全屏游戏 加载界面 控制
/// </summary>
public class Loading : BaseWin {

    public UILabel loadingAnimLable; //进度条右边 加载动画 文本
    public UISlider _uislider;  //进度条
    public Transform loadingPic;
    public UILabel ProcessNum;

    private float mChangeTipTimeTemp;
    /// <summary>
    /// Seconds left before the scene-load wait is cut short. Awake sets it to 1000000 so it cannot
    /// run out, and ApplicationLoadLevel sets it to 5. Because the countdown starts before
    /// preloading, a preload lasting over 5 seconds ends the wait on its first check.
    /// </summary>
    private float currentShowTime = 10;
    private float mChangeTipTime = 10;

    /// <summary>
    /// One instance of each yield instruction is reused for every yield in the coroutine, so no new
    /// object is allocated per wait.
    /// </summary>
    private WaitForSeconds _delaySeconds = new WaitForSeconds(0.1f);
    private WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();

    private List<string> destroyPrefabPath = new List<string>();//因为场景切换 就会销毁，删除该资源存放了
    private List<string> dontDestroyPrefabPath = new List<string>();//因为场景切换 不销毁，一直存在
    /// <summary>
    /// Sound paths go to AudioManager.InitSound rather than the pool. They count toward the bar
    /// like the two prefab lists.
    /// </summary>
    private List<string> dontDestroySoundPath = new List<string>();

    private void Awake() {
        _uislider.value = 0;

        currentShowTime = 1000000;
        mChangeTipTimeTemp = mChangeTipTime;

        // Random.Range with ints excludes the upper bound, so the index runs from 0 to
        // childCount-1 and picks one of the background pictures.
        loadingPic.SetChildActive(UnityEngine.Random.Range(0, loadingPic.childCount));
    }
 
    private void Update() {
        // NGUI's RealTime.deltaTime ignores Time.timeScale, so both countdowns keep running even
        // if the game is paused.
        currentShowTime -= RealTime.deltaTime;

        mChangeTipTimeTemp -= RealTime.deltaTime;
        if (mChangeTipTimeTemp <= 0) {
            mChangeTipTimeTemp = mChangeTipTime;
            loadingAnimLable.text = "TIPS:" + GlobalText.TipsText;
            // Each tip interval also puts the time scale back to 1 if anything changed it during
            // loading.
            if (TimeManager.GetTimeScale() != 1)
            {
                TimeManager.SetTimeScale(1);
            }
        }
    }

    /// <summary>
    /// 加载下一关
    /// </summary>
    public void ApplicationLoadLevel(SceneName sceneName) {
        currentShowTime = 5;
        AudioManager.Instance.PauseMusic(true);
        // MuteFlag is cleared again just before the new scene is allowed to activate.
        AudioManager.MuteFlag = true;

        loadingAnimLable.text = "TIPS:" + GlobalText.TipsText;

        // The coroutine's first wait is a WaitForSeconds, which runs on scaled time, so a zero
        // time scale would stall it.
        TimeManager.SetTimeScale(1f);

        StartCoroutine(StartLoadingAnim(sceneName));
    }

    /// <summary>
    /// 设置loading的进度
    /// </summary>
    /// <param name="displayProgress">精度（0~100）</param>
    private void SetLoadingPercentage(int displayProgress) {
        // Maps the 0–100 progress onto the slider's 0–1 range; for example, 47 gives a value of
        // 0.47 and the text "47%".
        _uislider.value = displayProgress / 100f;
        ProcessNum.text = displayProgress + "%";
    }
   

    /// <summary>
    /// 协程：先预加载资源，再异步加载场景，同时通过进度条显示加载进度；
    /// 加载完成后激活场景并清空对象池
    /// </summary>
    private IEnumerator StartLoadingAnim(SceneName sceneName) {
        yield return _delaySeconds;

        GetAllPreloadPath(sceneName);
        int allShouldLoad = destroyPrefabPath.Count + dontDestroyPrefabPath.Count + dontDestroySoundPath.Count;

        // Share of the bar given to preloading; the scene load covers the rest up to 100.
        int loadPercent = 0;

        if (sceneName == SceneName.Battle) {
            loadPercent = 95;
        } else {
            loadPercent = 95;
        }

        // Bar points per loaded item: with 19 paths each step is 5, so the bar reads 50 after the
        // 10th. With no paths, 95/0f is infinity, but then no loop runs to use it.
        float oneTime = loadPercent / (allShouldLoad * 1f);
        // From here allShouldLoad is reused as the running count of items already loaded.
        allShouldLoad = 0;

        // destroyPrefab is rebuilt from scratch for the new scene. UnloadUnusedAssets can then
        // free assets that nothing references any more.
        PoolManager.Instance.destroyPrefab.Clear();
        Resources.UnloadUnusedAssets();
        string path;
        GameObject prefab;
        for (int i = 0; i < destroyPrefabPath.Count; i++) {
            Util.ShowTime(string.Empty);
            path = destroyPrefabPath[i];
            // An empty path is skipped without advancing the count, so the bar ends that phase
            // short of loadPercent. The scene-load phase still starts from loadPercent.
            if (!string.IsNullOrEmpty(path))
            {
                prefab = Resources.Load<GameObject>(path);
                // A prefab already in either pool list is not added again, so one already kept
                // across scenes is not also marked for destruction.
                if (!PoolManager.Instance.destroyPrefab.Contains(prefab) && !PoolManager.Instance.dontDestroyPrefab.Contains(prefab))
                    PoolManager.Instance.destroyPrefab.Add(prefab);

                allShouldLoad++;

                SetLoadingPercentage((int)(oneTime * allShouldLoad));
                Util.ShowTime(path);
                yield return _waitForEndOfFrame;
            }
        }

        for (int i = 0; i < dontDestroyPrefabPath.Count; i++)
        {
            Util.ShowTime(string.Empty);
            path = dontDestroyPrefabPath[i];
            if (!string.IsNullOrEmpty(path))
            {
                prefab = Resources.Load<GameObject>(path);
                if (!PoolManager.Instance.dontDestroyPrefab.Contains(prefab))
                    PoolManager.Instance.dontDestroyPrefab.Add(prefab);

                allShouldLoad++;

                SetLoadingPercentage((int)(oneTime * allShouldLoad));
                Util.ShowTime(path);
                yield return _waitForEndOfFrame;
            }
        }

        for (int i = 0; i < dontDestroySoundPath.Count; i++)
        {
            Util.ShowTime(string.Empty);
            path = dontDestroySoundPath[i];
            // No empty check here because AddDontDestroySoundPath already drops empty paths.
            AudioManager.InitSound(path);

            allShouldLoad++;
            SetLoadingPercentage((int)(oneTime * allShouldLoad));
            Util.ShowTime(path);
            yield return _waitForEndOfFrame;
        }

        if (sceneName == SceneName.Level)
        {
            DataManager.LoadCsvLevel();
        }

        Util.saveFileName = "已进入" + sceneName.ToString();
        // The display starts at loadPercent so the bar never moves backwards when the scene load
        // begins.
        int displayProgress = loadPercent;
        int toProgress = loadPercent;

        AsyncOperation op = Application.LoadLevelAsync(sceneName.ToString());

        // With activation held back, Unity stops op.progress at 0.9 until it is allowed, which is
        // why the loop below waits for 0.9 rather than 1.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f) {
            //超时强制开启
            if (currentShowTime < 0) {
                currentShowTime = 1000000;
                break;
            }

            // op.progress is below 0.9 inside this loop, so toProgress stays under 90 while
            // displayProgress starts at 95. The bar therefore holds at 95 until the load reaches
            // 0.9.
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress) {
                displayProgress++;
                SetLoadingPercentage(displayProgress);
                yield return _waitForEndOfFrame;
            }

            yield return _waitForEndOfFrame;
        }
        toProgress = 100;

        // Fills the remaining points one per frame; from 95 this takes five frames.
        while (displayProgress < toProgress) {
            displayProgress++;
            SetLoadingPercentage(displayProgress);
            yield return _waitForEndOfFrame;
        }

        AudioManager.MuteFlag = false;

        op.allowSceneActivation = true;

        PoolManager.Instance.Clear();
    }

    private void GetAllPreloadPath(SceneName sceneName)
    {
        // Only the two prefab lists are reset here.
        destroyPrefabPath.Clear();
        dontDestroyPrefabPath.Clear();

        Util.saveFileName = "预加载" + sceneName.ToString();

        // Saved player level, defaulting to 1. It is compared with MinOpenHeroLevel, while
        // MinOpenLevel is compared with CurrLevel.
        int currentLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);


        for (int i = 0; i < DataManager.PreloadDatas.Objects.Count; i++)
        {
            Preload Data = DataManager.PreloadDatas[i];

            // && binds tighter than ||. An entry is skipped when MinOpenLevel is above -100 and
            // above CurrLevel, or when MinOpenHeroLevel is above 0 and above the saved level. For
            // example, MinOpenLevel 3 with CurrLevel 2 is skipped.
            if (Data.MinOpenLevel > -100 && Data.MinOpenLevel > GameRunningData.Instance.CurrLevel || (Data.MinOpenHeroLevel > 0 && Data.MinOpenHeroLevel > currentLevel))
                continue;

            if (Data.SceneName.Equals(sceneName.ToString()))
            {
                if (Data.DestroyWhenSceneChange)
                {
                    AddDestroyPrefabPath(Data.PrefabPath);
                }
                else
                {
                    // Added without the helper's empty and duplicate filter. Empty entries are
                    // passed over later in the load loop.
                    dontDestroyPrefabPath.Add(Data.PrefabPath);
                }
            }
        }

        if (sceneName == SceneName.Battle)
        {
            // Each team hero adds its body and head prefabs. Weapon slots that are null or have
            // WeaponId 0 add nothing.
            foreach (KeyValuePair<int, BattleHeroData> kv in GameRunningData.Instance.BattleHeroTeam)
            {
                AddDontDestroyPrefabPath(DataManager.GetBaseHeroData(kv.Value.HeroId).PrefabPath);
                AddDontDestroyPrefabPath(DataManager.GetBaseHeroData(kv.Value.HeroId).PrefabHeadPath);
                foreach (BattleWeapon weaponData in kv.Value.Weapons)
                {
                    if (weaponData != null && weaponData.WeaponId != 0)
                    {
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(weaponData.WeaponId).PrefabPath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(weaponData.WeaponId).FirePrefabNamePath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(weaponData.WeaponId).BreakFirePrefabNamePath);
                    }
                }
            }

            // Objects placed on this level's street are marked to be destroyed on the next scene
            // change.
            LevelData tLevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
            foreach (StaticStreetData tData in DataManager.StaticStreetData.Objects)
            {
                if (tData.StreetId == tLevelData.StreetId)
                {
                    string prefabPath = DataManager.StreetDatas.GetObject(tData.StreetObjId).Prefab;
                    if (!destroyPrefabPath.Contains(prefabPath))
                    {
                        AddDestroyPrefabPath(prefabPath);
                    }
                }
            }

            // Levels of Type 3 take their spawner table from Util.GeHardLevelSpawnID; other levels
            // use their own Id.
            int tLevelId = tLevelData.Type == 3 ? Util.GeHardLevelSpawnID(tLevelData.Id) : tLevelData.Id;
            string tZombiePrefabPath = string.Empty;
            ZombieData tZombieData;
            GameObject weaponLoot;
            foreach (LevelSpawnerData levelSpawnerData in DataManager.GetLevelSpawners(tLevelId).Objects)
            {
                // When ZombieId is 0, tZombiePrefabPath keeps the previous spawner's path, or the
                // empty start value. The add below then either drops it as a repeat or drops it as
                // empty.
                if (levelSpawnerData.ZombieId != 0)
                {
                    tZombieData = DataManager.Zombies.GetObject(levelSpawnerData.ZombieId);
                    tZombiePrefabPath = tZombieData.PrefabPath;
                    AddDontDestroySoundPath(tZombieData.StartChastSoundPath);
                    AddDontDestroySoundPath(tZombieData.AttackSoundPath);
                    AddDontDestroySoundPath(tZombieData.DieSoundPath);
                    AddDontDestroySoundPath(tZombieData.HurtSoundPath);

                    if (!string.IsNullOrEmpty(tZombieData.BulletPath))
                    {
                        AddDontDestroyPrefabPath(tZombieData.BulletPath);
                    }

                    // StateId is a string. When it contains "14", state 14's Param1 is parsed as a
                    // zombie id, and int.Parse throws if it is not numeric. That zombie's prefab
                    // is kept as well.
                    if (tZombieData.StateId.Contains("14"))
                    {
                        StateData tData = DataManager.States.GetObject(14);
                        ZombieData tZombieData2 = DataManager.Zombies.GetObject(int.Parse(tData.Param1));
                        AddDontDestroyPrefabPath(tZombieData2.PrefabPath);
                    }

                    // For a portal zombie, its ZombieLevel is used as a street id, and that
                    // street's objects are kept across scenes.
                    if (tZombiePrefabPath.Contains("Portal"))
                    {
                        foreach (StaticStreetData tData in DataManager.StaticStreetData.Objects)
                        {
                            if (tData.StreetId == tZombieData.ZombieLevel)
                            {
                                string prefabPath = DataManager.StreetDatas.GetObject(tData.StreetObjId).Prefab;
                                if (!dontDestroyPrefabPath.Contains(prefabPath))
                                {
                                    AddDontDestroyPrefabPath(prefabPath);
                                }
                            }
                        }
                    }
                }
                AddDontDestroyPrefabPath(tZombiePrefabPath);

                if (!string.IsNullOrEmpty(levelSpawnerData.LootPrefabPath))
                {
                    // The loot prefab is loaded immediately to check for a Loot_Weapon. If it has
                    // one, the weapon light and the weapon's model, bullet and fire prefabs are
                    // kept too.
                    weaponLoot = Resources.Load<GameObject>(levelSpawnerData.LootPrefabPath);
                    Loot_Weapon tempWeapon = weaponLoot.GetComponent<Loot_Weapon>();
                    if (tempWeapon != null)
                    {
                        AddDontDestroyPrefabPath(PoolManager.WeaponLightFilePath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(tempWeapon.weaponId).PrefabPath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(tempWeapon.weaponId).BulletPrefab);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(tempWeapon.weaponId).BulletLinePrefab);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(tempWeapon.weaponId).FirePrefabNamePath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(tempWeapon.weaponId).BreakFirePrefabNamePath);
                    }

                    AddDontDestroyPrefabPath(levelSpawnerData.LootPrefabPath);
                }
            }

            List<GuideData> tDatas = DataManager.GuideDatas.Objects;
            foreach (GuideData tData in tDatas)
            {
                if (tData.LevelStart == tLevelData.Id || tData.LevelEnd == tLevelData.Id)
                {
                    // Any guide that starts or ends on this level adds the guide panel; the
                    // duplicate check keeps it to one entry.
                    AddDontDestroyPrefabPath("Hud/" + HudType.PanelGuide.ToString());
                }
            }
        }

    }

    private void AddDestroyPrefabPath(string path)
    {
        // Null, empty and duplicate paths are dropped, so each counts once toward the progress
        // bar.
        if (!string.IsNullOrEmpty(path) && !destroyPrefabPath.Contains(path))
        {
            destroyPrefabPath.Add(path);
        }
    }

    private void AddDontDestroyPrefabPath(string path)
    {
        if (!string.IsNullOrEmpty(path) && !dontDestroyPrefabPath.Contains(path))
        {
            dontDestroyPrefabPath.Add(path);
        }
    }

    private void AddDontDestroySoundPath(string path)
    {
        // Clips already in AudioManager.AudioClipPool are not queued, so sounds loaded earlier add
        // no load steps.
        if (!string.IsNullOrEmpty(path) && !dontDestroySoundPath.Contains(path) && !AudioManager.AudioClipPool.ContainsKey(path))
        {
            dontDestroySoundPath.Add(path);
        }
    }
}
