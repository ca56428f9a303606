using UnityEngine;
using Broadcast;

/// <summary>
/// 脚本说明：
/// 主界面
/// </summary>
public class MainmenuUIControler : MonoBehaviour
{
    #region Public data.

    // 是否显示版权声明
    public bool ShowCopyright = true;
    public Transform BtnMore;

    #endregion

    #region 对象
    private bool canExit = true;
    #endregion

    #region 初始化主面板
    void Awake()
    {
        TimeManager.SetTimeScale(1f);

		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Sets the Mono environment switch that makes its serializers use reflection instead of
        // generated code.
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        GameRunningData.Load();//读取存储数据

        if (GameRunningData.Instance.CurrLevel < 0) { //关卡ID非法
            // PlayerPrefs.DeleteAll also removes keys read elsewhere, such as Player_Level in
            // Loading.
            clearData();//清空存储数据
            GameRunningData.Instance = null;//清空游戏内存数据
        }
        DataManager.LoadCsvBattle();

        //开场动画在主界面完成后再删掉
        GameObject prefab1 = Resources.Load<GameObject>("Prefab/Guide/Logo2");
        if (prefab1 != null)
        {
            if (!PoolManager.Instance.destroyPrefab.Contains(prefab1))
                PoolManager.Instance.destroyPrefab.Add(prefab1);
        }

        // Logo2 sits in destroyPrefab, which Loading clears and rebuilds on the next scene load.
        // PanelLoading and PanelGuide go in the keep list, so they survive the switch.
        GameObject prefab2 = Resources.Load<GameObject>("Hud/PanelLoading");
        if (prefab2 != null)
        {
            if (!PoolManager.Instance.dontDestroyPrefab.Contains(prefab2))
                PoolManager.Instance.dontDestroyPrefab.Add(prefab2);
        }


        GameObject prefab3 = Resources.Load<GameObject>("Hud/PanelGuide");
        if (prefab3 != null)
        {
            if (!PoolManager.Instance.dontDestroyPrefab.Contains(prefab3))
                PoolManager.Instance.dontDestroyPrefab.Add(prefab3);
        }
    }
    void Start()
    {
        // On iOS, guide -1 is removed from the finished set and reopened; Init then waits for the
        // GUIDE_OVER broadcast. Other platforms run Init at once and report SplashOver. Clearing
        // ShowLogo limits this to the first menu load.
        if (PGIAPManager.sharedInstance.ShowLogo) { //主界面加载时才生成Logo
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) {
                GameRunningData.Instance.FinishedGuideZoneID.Remove(-1);
                Util.OpenGuide(-1);
            } else {
                Init(-1);
                CallJavaManager.Instance.SplashOver();
            }
            PGIAPManager.sharedInstance.ShowLogo = false;//logo只展现一次
        } else {
            Init(-100);
        }

        if (ShowCopyright && !GameRunningData.HadShowedCopyright) {
            (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowCopyright();
            GameRunningData.HadShowedCopyright = true;
        }

        if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX) {
            BtnMore.gameObject.SetActive(true);
        } else {
            BtnMore.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Takes an int so it can be registered as the GUIDE_OVER&lt;int&gt; listener as well as called
    /// directly.
    /// </summary>
    private void Init(int zoneID = -100) {
        AudioManager.Instance.PlayMusic(AudioManager.LogoBgMusicFilePath, 0);

        RefreshUI();
    }

    void OnEnable() {
        BroadcastMsg.Instance.AddListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GUIDE_OVER.ToString(), Init);
    }

    void OnDisable() {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GUIDE_OVER.ToString(), Init);
    }

    /// <summary>
    /// 刷新推送开关
    /// </summary>
    private void RefreshUI() {
        // Sends 1 when the AndroidPush function is active and 0 otherwise.
        CallJavaManager.Instance.SetPushSwitch(HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.AndroidPush) ? 1 : 0);
    }
    #endregion


    #region 
    private void Update() {
        // GetKey stays true while the key is held; canExit lets Exit fire once per press and
        // re-arms only after release.
        if (Input.GetKey(KeyCode.Escape)) {
            if (canExit) {
                CallJavaManager.Instance.Exit();
            }
            canExit = false;
        } else {
            canExit = true;
        }
    }
    #endregion

    #region 获取按钮的控制脚本

    public void clearData() {
        // Wipes every saved key for the app, not only those this class uses.
        PlayerPrefs.DeleteAll();
    }
    #endregion

    // 开始新游戏
    public void Invoke_StartGame() {
        // 游戏分析统计：记录进入游戏
        CollectInfoManager.TdEnterGame();
        GameRunningData.Instance.LastResult = true;
        GameRunningData.Instance.EffectiveUser = false;

        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.1f);

        // A negative CurrLevel starts level 0 directly in the Battle scene.
        if (GameRunningData.Instance.CurrLevel < 0) {
            GameRunningData.Instance.LevelId = 0;
            // 【埋点】记录关卡开始
            CollectInfoManager.LevelStart(GameRunningData.Instance.LevelId.ToString());
            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
        } else {
            GameRunningData.Instance.LevelId = -100;
            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
        }
    }

    private void OnApplicationPause(bool isPause) {
        if (isPause) {
           
        } else {
            // On resume only, listeners are told to refresh their cameras.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CAMERA.ToString());
        }
    }

    public void MoreGame() {
        CallJavaManager.Instance.MoreGame();
    }
}
