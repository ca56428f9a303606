/*
 * Runs a data-driven tutorial: StartGuideZoneByID gathers every GuideData row of one zone, sorts
 * them by Id and walks through them. ShowNextGuide and Show present each step as a mask, typed
 * dialog, cloned buttons with a following arrow, spawned characters, a camera move, music and
 * sound, and can pause time. A step ends in ShowGuideOver, reached from a screen tap (OnClick), a
 * click on a cloned button, a simulated axis seen in Update, a script flag or an exception. On the
 * last step it broadcasts GUIDE_OVER, clears currGuide, calls CloseGuide and may chain a linked
 * zone. A non-null currGuide is the shared "step running" state. Row strings of the form
 * "Type.Method:arg" are run by reflection, and the static methods in the ClientScript region are
 * their targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Tool;
using Broadcast;
using System;
using System.Reflection;

/// <summary>
/// Panel that shows one guide zone at a time. currZoneGuides holds the zone's rows in Id order,
/// GuideWhich is the index of the step on screen, and currGuide is that row or null between zones.
/// </summary>
public class GuideUIControler : BaseWin
{
    //当前的数据
    public GuideData currGuide;
    //控制生成按钮的副本
    public Transform CopyButton;
    //箭头
    public Transform Arrow;
    //遮罩
    public GameObject Mask;
    //背景
    public UI2DSprite Bg;
    //遮罩
    public GameObject sceneMask;
    //跳过按钮
    public GameObject skipButton;
    /// <summary> 少女说话内容 </summary>
    public Transform GirlSay;
    //黑边遮罩
    public GameObject borderMask;
    /// <summary>
    /// SetBorderMask plays group 4 on these tweeners when the border appears and group 5 when it
    /// leaves.
    /// </summary>
    public PlayAllTweenerWhenEnable bordermask_Top;
    public PlayAllTweenerWhenEnable bordermask_Bottom;

    /// <summary>１指引ＩＤ</summary>
    public int ZoneID;

    /// <summary>当前指引序号</summary>
    public int GuideWhich;

    //相机
    public CameraGuide cameraGuide;
    /// <summary>
    /// Street按钮
    /// </summary>
    public GuideStreetControler guideStreetControler;
    //目标按钮列表
    private List<Transform> srcButton = new List<Transform>();
    /// <summary>指引列表</summary>
    public List<GuideData> currZoneGuides = new List<GuideData>();
    //角色指引列表（播放完成移除）
    private List<CharacterBattleGuide> characterBattleGuides = new List<CharacterBattleGuide>();

    //对话框文字内容
    private UILabel girlText;
    private UILabel girlName;
    // 临时的timeScale
    private float beforeTime;

    //指引开始时刻
    private float startTime;
    //音效
    private AudioSource _as;
    /// <summary>
    /// Set when the dialog has a GirlText child; OnClick uses it to finish the typing before it
    /// lets a tap end the step. CloseGuide drops it.
    /// </summary>
    private GuideTextTypewriterEffect currTypewriter;
    /// <summary>
    /// Transform that the arrow follows on every update that runs. When it is null, ShowArrow parks
    /// the arrow far off screen.
    /// </summary>
    private Transform ArrowT;
    /// <summary>
    /// True while the border mask is shown, so SetBorderMask plays its tweens only when the state
    /// changes and not on every step.
    /// </summary>
    private bool mBorderFlag;
    /// <summary>
    /// Holds the current step's script so that RunClientScript, which takes no arguments and so can
    /// be called through Invoke after a delay, can still read it.
    /// </summary>
    private string _clientScript;
    //战斗界面开启过的新手指引
    private Dictionary<float, int> zoneidInThisLevel = new Dictionary<float, int>();
    //战斗界面开启过的新手指引,位置记录
    private List<float> zoneidInThisLevelHeroPos = new List<float>();
    // 指引界面要用的音效
    private string lastMusicPath = string.Empty;

    //开始指引Group,没有完成才会开始.
    public bool StartGuideZoneByID(int ZoneID)
    {
        // Only one zone can run at a time; a request while a step is on screen is refused with
        // false and leaves the running zone alone.
        if (currGuide != null)
        {
            return false;
        }

        // The list is reused from the previous zone, so it is emptied before the rows of this zone
        // are gathered.
        currZoneGuides.Clear();
        //找到这个指引的列表
        foreach (GuideData guide in DataManager.GuideDatas.Objects)
        {
            if (guide.ZoneId == ZoneID)
            {
                currZoneGuides.Add(guide);
            }
        }
        // With no rows the zone is recorded as finished, so it is not asked for again, and the
        // panel is reset.
        if (currZoneGuides == null || currZoneGuides.Count == 0)
        {
            Debug.LogError("Can't find GuideZone:" + ZoneID);
            // Remove followed by Add keeps a single entry for the zone and moves it to the end of
            // the list; IsGuideProcess reads the last entry, so this order matters.
            GameRunningData.Instance.FinishedGuideZoneID.Remove(ZoneID);
            GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);
            CloseGuide();
            return false;
        }

        //更具ID排序
        currZoneGuides.Sort(delegate(GuideData w1, GuideData w2)
        {
            return w1.Id - w2.Id;
        });

        // Kept for SaveFlag handling in ShowNextGuide and for SkipGuide.
        this.ZoneID = ZoneID;
        // Starts at -1 because ShowNextGuide increments before indexing, so the first call shows
        // index 0.
        GuideWhich = -1;
        // Hides the border at once, without its tween, and resets the flag so the first step that
        // shows it plays the entry tween.
        mBorderFlag = false;
        borderMask.SetActive(false);
        //显示这个指引的第一部分
        try
        {
            // An exception escaping the first step leaves no half-built state: currGuide is
            // cleared, the panel is reset and the caller gets false.
            ShowNextGuide();
        }
        catch (Exception)
        {
            currGuide = null;
            CloseGuide();
            return false;
        }

        return true;
    }

    /// <summary>
    /// In a battle scene, builds a table of hero x positions that open zones tied to this level.
    /// Only rows with a positive BattleHeroPos count, and each zone is mapped at most once.
    /// </summary>
    void Start()
    {
        if (BattleScene.Instance != null)
        {
            zoneidInThisLevel.Clear();
            foreach (GuideData guideData in DataManager.GuideDatas.Objects)
            {
                if (guideData.OnlyInBattleLevel == BattleScene.Instance.levelData.Id
                    && !zoneidInThisLevel.ContainsValue(guideData.ZoneId))
                {
                    if (guideData.BattleHeroPos > 0)
                    {
                        zoneidInThisLevel.Add(guideData.BattleHeroPos, guideData.ZoneId);
                        zoneidInThisLevelHeroPos.Add(guideData.BattleHeroPos);
                    }
                }
            }
            // Ascending order puts the nearest threshold at index 0, which is the only one Update
            // checks.
            zoneidInThisLevelHeroPos.Sort();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Removes the visuals of a guide without touching currGuide or currZoneGuides; callers that
    /// end a zone set currGuide to null first.
    /// </summary>
    private void CloseGuide()
    {
        //去除创造的按钮
        TransformExtension.DestroyAllChild(CopyButton);
        // With no arrow target the next ShowArrow parks the arrow off screen, and without a
        // typewriter OnClick cannot finish stale text.
        ArrowT = null;
        currTypewriter = null;

        //关掉遮罩
        Mask.SetActive(false);

        //关掉NPC对话
        TransformExtension.SetChildActive(GirlSay, string.Empty);

        //恢复战斗UI
        SetBattleUI(true);

        //黑边遮罩
        SetBorderMask(false);

        //隐藏并跳过组按钮
        skipButton.SetActive(false);
    }

    /// <summary>
    /// Runs only on odd frames and only while the game is in guide mode, so frames 1, 3 and 5 do
    /// this work and frames 2 and 4 skip it.
    /// </summary>
    void Update()
    {
        if (Time.frameCount % 2 == 0)
        {
            return;
        }
        if (!GameRunningData.Instance.isGuide)
        {
            return;
        }

        //箭头显示与否
        ShowArrow();

        // Zones triggered by position open only between zones. Once the hero passes the smallest
        // threshold, its zone opens and the threshold is removed whether or not a zone was found,
        // so each fires once per scene and at most one per run.
        if (BattleScene.Instance != null && currGuide == null && zoneidInThisLevelHeroPos.Count > 0)
        {
            if (BattleScene.Instance.hero.transform.position.x > zoneidInThisLevelHeroPos[0])
            {
                int zoneId;
                if (zoneidInThisLevel.TryGetValue(zoneidInThisLevelHeroPos[0], out zoneId))
                {
                    Tool.Util.OpenGuide(zoneId);
                }
                zoneidInThisLevel.Remove(zoneidInThisLevelHeroPos[0]);
                zoneidInThisLevelHeroPos.RemoveAt(0);
            }
        }

        //检查这个指引是否完成
        if (currGuide != null && !string.IsNullOrEmpty(currGuide.SimInput))
        {
            // SimInput lists axis names separated by commas; a non-zero value on any of them
            // completes the step.
            string[] simInput = currGuide.SimInput.Split(',');
            foreach (string input in simInput)
            {
                if (SimInput.GetAxis(input) != 0)
                {
                    // For steps that use Horizontal, the step stays open until the hero's x
                    // reaches 4, so a small move does not end it.
                    if (currGuide.SimInput.Contains("Horizontal") && BattleScene.Instance.hero.transform.position.x < 4)
                    {
                        return;
                    }
                    // Every listed axis is zeroed so that the same input is not read again as the
                    // answer to the next step.
                    foreach (string i in simInput)
                    {
                        SimInput.SetAxis(i, 0);
                    }

                    // The return stops after the first axis that matches, so one input ends only
                    // one step.
                    ShowGuideOver();
                    return;
                }
            }
        }

    }

    /// <summary> 显示下一个指引 </summary>
    public void ShowNextGuide()
    {
        // Callers must make sure a next row exists; ShowGuideOver checks Count <= GuideWhich + 1
        // before it comes here.
        GuideWhich++;
        currGuide = currZoneGuides[GuideWhich];
        // The skip button appears only in battle, only on tap-to-continue steps and only while
        // later steps remain.
        if (BattleScene.Instance != null && GuideWhich < currZoneGuides.Count - 1)
        {
            skipButton.SetActive(currGuide.TouchScreen);
        }
        else
        {
            skipButton.SetActive(false);
        }

        // The music that was playing before the first step with music is kept in lastMusicPath and
        // restored by the first later step without music. Example: battle track B, step 1 plays M1
        // and saves B, step 2 plays M2 and keeps B, step 3 has none and plays B again.
        if (string.IsNullOrEmpty(currGuide.MusicPath))
        {
            if (!string.IsNullOrEmpty(lastMusicPath))
            {
                AudioManager.Instance.PlayMusic(lastMusicPath, 0);
                lastMusicPath = string.Empty;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(lastMusicPath))
            {
                lastMusicPath = AudioManager.Instance.currMusicPath;
            }
            AudioManager.Instance.PlayMusic(currGuide.MusicPath, 0);
        }
        // A SaveFlag of 1 records the zone as finished and persists it as soon as this step
        // starts, so the zone does not replay even if it is left before its last step.
        if (currGuide.SaveFlag == 1)
        {
            GameRunningData.Instance.FinishedGuideZoneID.Remove(ZoneID);
            GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);
            GameRunningData.Save();
        }
        // Real time, not scaled time, so the tap delay in OnClick still runs out while timeScale
        // is 0.
        startTime = Time.realtimeSinceStartup;
        Mask.SetActive(true);
        // Clones made for the previous step are removed before the new step builds its own.
        TransformExtension.DestroyAllChild(CopyButton);
        // Recorded on every step; ShowGuideOver puts it back after a step that paused time.
        beforeTime = TimeManager.GetTimeScale();//记录上次的timeScale
        // During a start delay the background is almost transparent (alpha 0.04) and the dialog is
        // hidden until Show runs.
        if (currGuide.StartDelayTime > 0)
        {
            Bg.color = new Color(1, 1, 1, 0.04f);
            TransformExtension.SetChildActive(GirlSay, string.Empty);
            Invoke("Show", currGuide.StartDelayTime);
        }
        else
        {
            Show();
        }

    }

    /// <summary>
    /// Builds the visuals of the current step. Any exception is logged and ends the step through
    /// ShowGuideOver, so a bad row moves the guide on instead of leaving it stuck.
    /// </summary>
    private void Show()
    {
        // Off by default; it is turned back on below by a cloned real button or by dialog text.
        sceneMask.SetActive(false);
        try
        {
            // currGuide can be null here when a delayed Invoke fires after the guide was closed.
            if (currGuide == null)
            {
                CloseGuide();
                return;
            }
            //运行客户端代码
            if (!string.IsNullOrEmpty(currGuide.ClientScript))
            {
                // With RunScriptEnd set to 1 the step ends right after its script is started or
                // scheduled, without building any visuals.
                _clientScript = currGuide.ClientScript;
                if (currGuide.RunScriptDelay > 0)
                {
                    Invoke("RunClientScript", currGuide.RunScriptDelay);
                }
                else
                {
                    RunClientScript();
                }


                if (currGuide.RunScriptEnd == 1)
                {
                    ShowGuideOver();
                    return;
                }
            }

            GuideBreak_SetBtnMask();
            // The black border is used only in battle and only when no real button was cloned.
            bool showScene = true;
            if (BattleScene.Instance == null)
            {
                showScene = false;
            }
            // Hides the battle HUD during the step; cloning a real button below shows it again.
            SetBattleUI(false);
            //exitStreetButton

            if (guideStreetControler != null && guideStreetControler.guideFinishId == currGuide.Id)
            {
                guideStreetControler.Guide_Disable();
                guideStreetControler = null;
            }

            // Normal dimming of the background; the start delay uses the much fainter 0.04.
            Bg.color = new Color(1, 1, 1, 0.4f);
            //复制目标按钮
            if (!string.IsNullOrEmpty(currGuide.CopyButton))
            {
                // Names that start with "Prefab" are resource paths borrowed from the pool; other
                // names are paths under this panel. A name that is not found makes the step
                // tap-to-continue so that the player can still leave it.
                string[] Buttons = currGuide.CopyButton.Split(',');
                foreach (string name in Buttons)
                {
                    //根据名字找到对象
                    Transform tran = transform.Find(name);
                    if (name.StartsWith("Prefab"))
                    {
                        // A borrowed prefab with a GuideStreetControler is centred on the camera
                        // at z 0 and enabled with this step's ReturnBattleGuideId; any other
                        // prefab is attached to CopyButton with its local transform reset.
                        Transform prefab = PoolManager.Instance.BorrowResource(name).transform;
                        GuideStreetControler gsControler = prefab.GetComponent<GuideStreetControler>();
                        if (gsControler == null)
                        {
                            //指引Id为1,挂在手指上。
                            CopyButton.AttachChild(prefab);
                            prefab.localPosition = Vector3.zero;

                            prefab.localEulerAngles = Vector3.zero;
                            prefab.localScale = Vector3.one;
                        }
                        else
                        {
                            Vector3 CameraPos = CameraManager.Instance.Camera.transform.position;
                            prefab.position = new Vector3(CameraPos.x, CameraPos.y, 0);
                            guideStreetControler = gsControler;
                            guideStreetControler.Guide_Enable(currGuide.ReturnBattleGuideId);
                        }
                    }
                    else if (tran != null)
                    {
                        // The real button is cloned above the mask, the border is dropped and the
                        // scene mask is turned on.
                        SetBattleUI(true);
                        CopyButtonGameObject(tran);
                        showScene = false;
                        sceneMask.SetActive(true);
                    }
                    else
                    {
                        Debug.LogError(currGuide.CopyButton + " is not find!!!");
                        currGuide.TouchScreen = true;
                    }
                }

                // The original buttons are hidden so that only their clones are seen;
                // ShowGuideOver activates them again.
                foreach (Transform i in srcButton)
                {
                    i.gameObject.SetActive(false);
                }
            }
            else
            {
                // A step with no buttons has no arrow target.
                ArrowT = null;
            }

            SetBorderMask(showScene);

            //显示文字
            if (!string.IsNullOrEmpty(currGuide.Text))
            {
                // DialogType names the child of GirlSay to show; an unknown type gives null, and
                // then every dialog child is hidden.
                sceneMask.SetActive(true);

                Transform tran = TransformExtension.SetChildActive(this.GirlSay, currGuide.DialogType);
                if (tran == null)
                {
                    TransformExtension.SetChildActive(this.GirlSay, string.Empty);
                }

                // Children are matched by exact name: GirlText gets the typewriter, GirlNme the
                // speaker name, NPC and NPC2 the heads and CenterBG its width.
                for (int i = 0; tran != null && i < tran.childCount; i++)
                {
                    Transform childTran = tran.GetChild(i);
                    if (childTran.name.Equals("GirlText"))
                    {
                        // The label is emptied before Reset so the new text is typed in from
                        // nothing.
                        currTypewriter = childTran.GetComponent<GuideTextTypewriterEffect>();
                        childTran.GetComponent<UILabel>().text = string.Empty;
                        currTypewriter.enabled = true;
                        currTypewriter.Reset(currGuide.Text);
                    }
                    else if (childTran.name.Equals("GirlNme"))
                    {
                        childTran.GetComponent<UILabel>().text = currGuide.NPCName;
                    }
                    else if (childTran.name.Equals("NPC"))
                    {
                        // A child of NPC named after the row is activated; if there is none, the
                        // head is borrowed from Prefab/Guide/NPCHead/ and attached with zero
                        // offset.
                        Transform NpcTran = TransformExtension.SetChildActive(childTran, currGuide.NPCGameObject);
                        if (!string.IsNullOrEmpty(currGuide.NPCGameObject))
                        {
                            if (NpcTran == null)
                            {
                                NpcTran = PoolManager.Instance.BorrowResource("Prefab/Guide/NPCHead/" + currGuide.NPCGameObject).transform;
                            }

                            childTran.AttachChild(NpcTran);
                            NpcTran.localPosition = Vector3.zero;
                        }

                    }
                    else if (childTran.name.Equals("NPC2"))
                    {
                        Transform Npc2Tran = TransformExtension.SetChildActive(childTran, currGuide.NPC2GameObject);
                        if (!string.IsNullOrEmpty(currGuide.NPC2GameObject))
                        {
                            if (Npc2Tran == null)
                            {
                                Npc2Tran = PoolManager.Instance.BorrowResource("Prefab/Guide/NPCHead/" + currGuide.NPC2GameObject).transform;
                            }
                            childTran.AttachChild(Npc2Tran.transform);
                            Npc2Tran.transform.localPosition = Vector3.zero;
                            // Every sprite of the second head is tinted 40 percent grey.
                            foreach (UI2DSprite s in Npc2Tran.GetComponentsInChildren<UI2DSprite>())
                            {
                                s.color = new Color(0.4f, 0.4f, 0.4f);
                            }

                        }

                    }
                    else if (childTran.name.Equals("CenterBG"))
                    {
                        // The width grows with the text, for example 10 characters give (10 + 2) *
                        // 30 = 360.
                        childTran.GetComponent<UI2DSprite>().width = (currGuide.Text.Length + 2) * 30;
                    }
                }

                if (tran != null)
                {
                    // The whole dialog is placed at the row's coordinates, using local space.
                    tran.localPosition = new Vector3(currGuide.NPCPositionX, currGuide.NPCPositionY);
                }
            }
            else
            {
                TransformExtension.SetChildActive(this.GirlSay, string.Empty);
            }

            //杀死上次的声音
            if (_as != null)
            {
                _as.Stop();
            }
            //播放声音
            _as = AudioManager.PlaySound2(currGuide.SoundPath, 0.1f, 1f);

            // Only a TimeScale of 0 is applied, and every other value leaves time alone;
            // ShowGuideOver restores beforeTime afterwards.
            if (currGuide.TimeScale == 0)//暂停
            {
                TimeManager.SetTimeScale(currGuide.TimeScale);
            }
            if (BattleScene.Instance != null)
            {
                StartCoroutine(BattleHeroShow(currGuide.BattleHeroState));
            }
            //生成怪物信息
            if (!string.IsNullOrEmpty(currGuide.GuideCharacterId))
            {
                // Character ids are separated by commas; an id with no GuideCharacterData row is
                // logged and skipped.
                int[] characterids = Util.GetIntArrayFromString(currGuide.GuideCharacterId, ',');
                foreach (int characterid in characterids)
                {
                    GuideCharacterData guideCharacterData = DataManager.GuideCharacterDatas.GetObject(characterid);
                    if (guideCharacterData == null)
                    {
                        Debug.LogError("The characterId in guideData is Wrong:currGuide.id=" + currGuide.Id);
                        continue;
                    }
                    SpawnCharacter(guideCharacterData);
                }
            }

            //GuideCameraId
            GuideCamera(currGuide.GuideCameraId);

        }
        catch (Exception e)
        {
            // Ending the step here keeps the guide moving even when a row is broken.
            Debug.LogError("Show Error:" + currGuide.Id + e.ToString());
            ShowGuideOver();
        }
    }
    /// <summary> 指引播放完成 </summary>
    public void ShowGuideOver()
    {
        // Does nothing between zones, so a second trigger for a step that already ended, such as a
        // cloned button click in the same frame as a tap, is ignored.
        if (currGuide == null)
        {
            return;
        }
        
        // The original buttons come back. When SrcButtonTouch is set, their own click handlers are
        // run so the real action takes place after the clone was pressed.
        if (this.srcButton != null && this.srcButton.Count > 0)
        {
            foreach (Transform i in srcButton)
            {
                i.gameObject.SetActive(true);
                if (currGuide.SrcButtonTouch)//模拟原按钮点击
                {
                    if (i.GetComponent<UIButton>() != null)
                        EventDelegate.Execute(i.GetComponent<UIButton>().onClick);
                    if (i.GetComponent<MainButton>() != null)
                        i.GetComponent<MainButton>().OnClick();
                }
            }
            srcButton.Clear();
        }
        // Undoes the pause set by Show for this step.
        if (currGuide.TimeScale == 0)
        {
            TimeManager.SetTimeScale(beforeTime);
        }
        //运行客户端代码
        string ClientScriptEnd = currGuide.ClientScriptEnd;

        // Last step check: with 3 rows and GuideWhich 2, 3 <= 3, so the zone ends.
        if (currZoneGuides.Count <= GuideWhich + 1)
        {
            // Kept before currGuide is cleared.
            int LinkNextGuide = currGuide.LinkNextGuide;
            //战斗完成,谨慎使用
            if (currGuide.LevelEnd != -100)
            {
                BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_COMPLETE.ToString());
            }
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.GUIDE_OVER.ToString(), currGuide.ZoneId);
            currGuide = null;
            CloseGuide();
            //LinkNextGuide开启下一指引。
            if (LinkNextGuide > 0)
            {
                // A positive link opens another zone right after this one closes.
                Util.OpenGuide(LinkNextGuide);
            }
        }
        else
        {
            //他还有后续要执行
            ShowNextGuide();
        }
        // Runs after the next step or the closed state is in place.
        if (!string.IsNullOrEmpty(ClientScriptEnd))
        {
            DoRunClientScript(ClientScriptEnd);
        }
    }

    /// <summary> 指引播放完成zone </summary>
    public void ShowZoneGuideOver()
    {
        // Ends the whole zone at once, whatever steps remain. Unlike ShowGuideOver it neither
        // follows LinkNextGuide nor runs ClientScriptEnd, and it can also send
        // GUIDE_LEVELSTART_OVER.
        if (currGuide == null)
        {
            return;
        }

        if (this.srcButton != null && this.srcButton.Count > 0)
        {
            foreach (Transform i in srcButton)
            {
                i.gameObject.SetActive(true);

                if (currGuide.SrcButtonTouch)//模拟原按钮点击
                {
                    if (i.GetComponent<UIButton>() != null)
                        EventDelegate.Execute(i.GetComponent<UIButton>().onClick);
                    if (i.GetComponent<MainButton>() != null)
                        i.GetComponent<MainButton>().OnClick();
                }
            }
            srcButton.Clear();
        }
        if (currGuide.TimeScale == 0)
        {
            TimeManager.SetTimeScale(beforeTime);
        }

        // Nothing is left to show after this.
        currZoneGuides.Clear();
        //战斗完成,谨慎使用
        if (currGuide.LevelEnd != -100)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_COMPLETE.ToString());
        }

        if (currGuide.LevelStart >= 0 && GameRunningData.Instance.LevelId > 0)
        {
            // Sent with the battle hero's id when the row has LevelStart >= 0 and a level is
            // loaded.
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.GUIDE_LEVELSTART_OVER.ToString(), BattleScene.Instance.hero.id);
        }
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.GUIDE_OVER.ToString(), currGuide.ZoneId);
        currGuide = null;
        CloseGuide();
    }

    /// <summary>
    /// The source is activated and recorded, then cloned under CopyButton with the same world
    /// position and rotation and the same name, so lookups by name still match the clone.
    /// </summary>
    private void CopyButtonGameObject(Transform _srcButton)
    {
        _srcButton.gameObject.SetActive(true);
        srcButton.Add(_srcButton);

        // Instantiate copies the components and children, including any click handlers that were
        // already there.
        Transform _cloneButton = Instantiate(_srcButton);
        CopyButton.AttachChild(_cloneButton);
        _cloneButton.position = _srcButton.position;
        _cloneButton.rotation = _srcButton.rotation;
        _cloneButton.localScale = _srcButton.localScale;
        _cloneButton.name = _srcButton.name;
        UIButton button = _cloneButton.gameObject.GetComponentInChildren<UIButton>();
        // A clone without a button gets one when the step is not tap-to-continue, except for the
        // Joystick, so that a click on it can end the step.
        if (button == null && !currGuide.TouchScreen)
        {
            if (_cloneButton.name != "Joystick")
            {
                button = NGUITools.AddMissingComponent<UIButton>(_cloneButton.gameObject);
            }
        }
        if (button != null)
        {
            List<EventDelegate> onClick = button.onClick;
            // ShowGuideOver is added after the handlers that were copied, so a click runs them
            // first and then ends the step.
            EventDelegate.Add(onClick, new EventDelegate(this, "ShowGuideOver"));
        }

        if (_cloneButton.name == "RoleRoot")
        {
            // A cloned RoleRoot has its sprites raised so they draw above the guide layer.
            Recursive(_cloneButton.gameObject);
        }
        // When several buttons are cloned, the arrow points at the last one.
        ArrowT = _cloneButton;
    }
    /// <summary>
    /// Depth first over every descendant, though not the root itself: each SpriteRenderer goes to
    /// layer DialogUI with order 900.
    /// </summary>
    private void Recursive(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            SpriteRenderer sr = child.GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                sr.sortingLayerName = "DialogUI";
                sr.sortingOrder = 900;
            }
            Recursive(child.gameObject);
        }
    }
    /// <summary>
    /// Screen tap, handled in order: close if nothing is running, finish typing, ignore taps during
    /// the delay, then end the step if it is tap-to-continue.
    /// </summary>
    public void OnClick()
    {
        if (currGuide == null)
        {
            CloseGuide();
            return;
        }

        if (currTypewriter != null && currTypewriter.isActive)
        {
            currTypewriter.Finish();
            return;
        }

        // Example: StartDelayTime 1 and TouchScreenDelayTime 0.5 mean taps in the first 1.5 real
        // seconds are ignored.
        if (Time.realtimeSinceStartup - startTime < currGuide.TouchScreenDelayTime + currGuide.StartDelayTime)
        {
            return;
        }
        if (currGuide.TouchScreen)
        {
            ShowGuideOver();
        }
    }

    /// <summary>
    /// Follows the target each update that runs, so the arrow stays with a moving button.
    /// </summary>
    private void ShowArrow()
    {
        if (ArrowT != null)
        {
            Arrow.position = ArrowT.position;
            if (currGuide != null)
            {
                // With UseButtonPos the offset is added to the button position in local space;
                // without it the offset alone gives the arrow's position.
                if (currGuide.UseButtonPos)
                {
                    Arrow.localPosition += new Vector3(currGuide.ShowArrowOffsetX, currGuide.ShowArrowOffsetY);
                }
                else
                {
                    Arrow.localPosition = new Vector3(currGuide.ShowArrowOffsetX, currGuide.ShowArrowOffsetY);
                }
                Arrow.localEulerAngles = new Vector3(0, 0, currGuide.ArrowEulerAngles);
                Transform FingerAnim = Arrow.FindChild("FingerAnim");
                if (FingerAnim != null)
                {
                    FingerAnim.gameObject.SetActive(currGuide.ShowFinger);
                }
                Transform ArrowChild = Arrow.FindChild("ArrowChild");
                if (ArrowChild != null)
                {
                    ArrowChild.gameObject.SetActive(currGuide.ShowArrow);
                }
            }
        }
        else
        {
            // Parking the arrow far away hides it without deactivating it.
            Arrow.position = new Vector3(10000, 10000);
        }
    }
    /// <summary>生成怪物</summary>
    private void SpawnCharacter(GuideCharacterData guideCharacterData)
    {
        // Borrows a zombie or hero prefab from the pool, sets it up, hides its life bar, places it
        // at the row's spawn point and gives it a CharacterAnimGuide with the row's state.
        Transform _tran = null;
        Character _character = null;
        //Monster
        if (!guideCharacterData.IsHero)
        {
            // Zombies are set to the Attacking mode and initialised from the pool's resource entry
            // for their prefab.
            ZombieData zombieData = DataManager.Zombies.GetObject(guideCharacterData.CharacterId);
            GameObject _backup = PoolManager.Instance.BorrowResource(zombieData.PrefabPath);
            _character = _backup.GetComponent<Character>();
            if (_character != null && _character is Zombie)
            {
                _character.id = zombieData.Id;
                (_character as Zombie).attackMode = ZombieAttackMode.Attacking;
                _character.Init(PoolManager.Instance._resourcePool[zombieData.PrefabPath]);
                _character.Flipped = guideCharacterData.Flipped;
            }
            _tran = _backup.transform;
        }
        else
        {
            //Hero
            HeroData heroData = DataManager.GetBaseHeroData(guideCharacterData.CharacterId);
            GameObject _backup = PoolManager.Instance.BorrowResource(heroData.UIPrefabPath);
            _character = _backup.GetComponent<Character>();

            //加载可能的武器
            BattleWeapon newWeaponData = null;
            bool newWeapon = false;
            //加载武器
            if (guideCharacterData.CharacterWeaponId > 0)
            {
                // Only the first weapon slot can be filled from the row; the other two stay null.
                newWeaponData = new BattleWeapon();
                newWeaponData.WeaponId = guideCharacterData.CharacterWeaponId;
                newWeapon = true;
            }

            BattleWeapon[] bws = new BattleWeapon[] 
            {
                newWeaponData,
                null,
                null
            };


            // ignoreUpdate is set before Init(null) for this display-only hero.
            _character.id = heroData.Id;
            _character.ignoreUpdate = true;
            _character.Init(null);
            if (_character is Hero)
            {
                Hero player = _character as Hero;
                // Weapons are rebuilt from scratch. Non-empty entries are packed from slot 0 with
                // full ammo and one box, and weaponIndex becomes the first filled slot; for
                // example [w, null, null] gives weapons[0] = w and weaponIndex 0.
                player.weaponMount.DestroyAllChild();//清空武器绑点下的所有子物体
                player.weaponIndex = -1;
                player.weapons = new BattleWeapon[3];
                int index = 0;
                for (int i = 0; i < bws.Length; i++)
                {
                    BattleWeapon bw = bws[i];
                    if (bw != null && bw.WeaponId != 0)
                    {
                        WeaponData weaponData = DataManager.GetBaseWeaponData(bw.WeaponId);
                        player.weapons[index] = new BattleWeapon();
                        player.weapons[index].WeaponId = bw.WeaponId;
                        player.weapons[index].Ammo = weaponData.AmmoCapacity;
                        player.weapons[index].AmmoBox = 1;
                        if (player.weaponIndex < 0)
                        {
                            player.weaponIndex = index;
                        }
                        index++;
                    }
                }
                if (newWeapon)
                {
                    // The weapon model is refreshed only when the row gave a weapon.
                    player.UpdateWeapon(null, false, false);
                }
            }
            _tran = _backup.transform;
            _character.Flipped = guideCharacterData.Flipped;
        }
        //关闭血条
        _character.lifeBar.gameObject.SetActive(false);
        // AddMissingComponent reuses an existing CharacterAnimGuide when the pooled object already
        // has one.
        _tran.position = new Vector3(guideCharacterData.SpawnX, guideCharacterData.SpawnY);
        CharacterAnimGuide _CAnim = NGUITools.AddMissingComponent<CharacterAnimGuide>(_tran.gameObject);
        _CAnim.Init(_character, guideCharacterData.State, guideCharacterData.StateTrigger);
    }

    //BattleHeroState
    private IEnumerator BattleHeroShow(int battleHeroState, GuideData guideData = null)
    {
        // State 0 waits one frame and then matches neither branch below, so it changes nothing.
        if (battleHeroState == 0)
        {
            yield return null;
        }
        // With no row given, the coroutine uses the step that is current when it reaches this
        // line.
        if (guideData == null)
        {
            guideData = currGuide;
        }
        Character hero = BattleScene.Instance.hero;
        List<Character> partners = BattleScene.Instance.partner;
        //进入新手闭塞状态，所有角色进入就绪等待状态
        if (battleHeroState == -1)
        {
            // State -1 waits 0.5 seconds times the time scale (0 for row Id 1), for example 0.25
            // at scale 0.5. It then puts the hero into guide mode once, only while the list is
            // empty and the hero is alive and active, and hides all enemies.
            float timeYield = 0.5f * TimeManager.GetTimeScale();
            if (guideData.Id == 1)
            {
                timeYield = 0f;
            }
            yield return new WaitForSeconds(timeYield);
            if (characterBattleGuides.Count == 0 && hero != null && !hero.Dying && hero.gameObject.activeSelf)
            {
                CharacterBattleGuide heroBattleGuide = hero.gameObject.AddComponent<CharacterBattleGuide>();

                characterBattleGuides.Add(heroBattleGuide);
                heroBattleGuide.GuideMode_Enable(hero);
            }
            BattleScene.Instance.enemiesRoot.gameObject.SetActive(false);
        }
        //从bug效果中退出出来
        else if (battleHeroState == 1)
        {
            // State 1 waits 0.5 seconds, takes every stored guide component out of guide mode,
            // empties the list and shows the enemies again.
            yield return new WaitForSeconds(0.5f);
            foreach (CharacterBattleGuide battleGuide in characterBattleGuides)
            {
                battleGuide.GuideMode_Diable();
            }
            characterBattleGuides.Clear();
            BattleScene.Instance.enemiesRoot.gameObject.SetActive(true);
        }
    }
    // 处理相机指引
    public void GuideCamera(int guideCameraId)
    {
        if (guideCameraId > 0)
        {
            if (cameraGuide == null)
            {
                // The camera guide component is created on the camera manager object on first use
                // and reused after that.
                cameraGuide = NGUITools.AddMissingComponent<CameraGuide>(CameraManager.Instance.gameObject);
            }
            cameraGuide.Guide_Enable();
            GuideCameraData _guideData = DataManager.GuideCameraDatas.GetObject(guideCameraId);
            if (_guideData.CF_Active)
            {
                // CF_RangeX must hold exactly two numbers separated by a comma, the low and high x
                // limits; any other count is logged and the follow setup is skipped.
                float[] rangXArr = Util.GetFloatArrayFromString(_guideData.CF_RangeX, ',');
                if (rangXArr.Length != 2)
                {
                    Debug.LogError("The length of rangXArr is Wrong!GuideCameraData.id=" + _guideData.Id);
                    return;
                }
                Vector2 range = new Vector2(rangXArr[0], rangXArr[1]);
                cameraGuide.CameraFollow_InitGuide(range, _guideData.CF_Now, _guideData.AutoNextGuide);
            }
            else
            {
                cameraGuide.CameraFollow_ReturnBattleState(_guideData.AutoNextGuide);
            }
        }
    }
    /// <summary>
    /// 设置UI
    /// </summary>
    private void SetBattleUI(bool show)
    {
        // Does nothing outside the battle UI; the simulated input is reset every time the HUD is
        // toggled.
        if (BattleUIController.Instance != null)
        {
            BattleUIController.Instance.heroUI.SetActive(show);
            BattleUIController.Instance.otherUI.SetActive(show);

            BattleUIController.Instance.ResetSiminput();
        }
    }

    /// <summary>
    /// 设置黑边遮罩
    /// </summary>
    /// <param name="show"></param>
    private void SetBorderMask(bool show)
    {
        //判断是否显示
        if (show && !mBorderFlag)
        {
            // The border object is turned on only here; hiding just plays the exit tweens and
            // leaves the object active.
            borderMask.SetActive(show);
            bordermask_Top.Play(4);
            bordermask_Bottom.Play(4);
            mBorderFlag = true;
        }
        else if (!show && mBorderFlag)
        {
            bordermask_Top.Play(5);
            bordermask_Bottom.Play(5);
            mBorderFlag = false;
        }
    }
    //点击跳过按钮时可调用
    public void SkipGuide()
    {
        //记录指引Who完成了，下次直接跳过，但是会执行指引完成之后的需要执行的代码
        GameRunningData.Instance.FinishedGuideZoneID.Remove(ZoneID);
        // The zone counts as finished even if steps are still run below.
        GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);

        skipButton.SetActive(false);
        // GUIDE_SKIP is sent only when steps were actually left out.
        if (GuideWhich < currZoneGuides.Count - 1)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.GUIDE_SKIP.ToString());
        }
        // Fast-forwards past the later steps but stops before the first one that clones a real
        // button or names BlackTransitions. Example: at step 0 of 5 with a button in step 3,
        // GuideWhich goes 1, 2 and stays at 2, so ShowGuideOver shows step 3. With no such step
        // the zone ends, and currGuide's ClientScriptEnd, LinkNextGuide and LevelEnd still apply.
        for (int i = GuideWhich + 1; i < currZoneGuides.Count; i++)
        {
            GuideData guideData = currZoneGuides[i];
            bool containButtons = false;
            bool containBlackTransitions = false;
            string[] sends = guideData.CopyButton.Split(',');
            foreach (string name in sends)
            {
                if (!string.IsNullOrEmpty(name) && !name.StartsWith("Prefab"))
                {
                    containButtons = true;
                }
                else if (name.Contains("BlackTransitions"))
                {
                    containBlackTransitions = true;
                }
            }
            if (containButtons || containBlackTransitions)//有按钮复制，不能跳
            {
                GuideWhich = i - 1;
                break;
            }
            else
            {
                GuideWhich = i;
            }
        }
        ShowGuideOver();
        //这里是解决新手引导最后的战斗时出现Bug的情况
        if (characterBattleGuides.Count != 0)
        {
            // Leaves battle guide mode in case the skipped steps had put the hero into it.
            StartCoroutine(BattleHeroShow(1));
        }
        if (guideStreetControler != null)
        {
            guideStreetControler.Guide_Disable();
            guideStreetControler = null;
        }
        // The camera goes back to normal battle following.
        CameraManager.Instance.CameraFollower.ReturnBattleState();
    }
    //设置按钮遮罩
    public void GuideBreak_SetBtnMask()
    {

    }

    //客户端脚本相关
    private void RunClientScript()
    {
        // Target of the delayed Invoke in Show; it reads the script stored for that step.
        DoRunClientScript(_clientScript);
    }
    private void DoRunClientScript(string clientScript)
    {
        // Format "Type.Method" or "Type.Method:a,b". The type part must contain no dot, and
        // Type.GetType looks up that simple name.
        if (string.IsNullOrEmpty(clientScript))
            return;
        string[] _split = clientScript.Split(":".ToCharArray());
        object[] _params = null;
        string[] _typeAndMethod = _split[0].Split(".".ToCharArray());
        if (_typeAndMethod.Length != 2)
            return;
        if (_split.Length >= 2)
        {
            // Each piece after the colon becomes one string argument, for example
            // "GuideUIControler.SetBattleSkillBtn:2" calls SetBattleSkillBtn("2").
            _params = _split[1].Split(",".ToCharArray());
        }
        Type t = Type.GetType(_typeAndMethod[0]);
        if (t != null)
        {
            MethodInfo _method = null;
            if (_params == null)
            {
                _method = t.GetMethod(_typeAndMethod[1]);
            }
            else
            {
                // With arguments, only an overload that takes a single string is looked up.
                _method = t.GetMethod(_typeAndMethod[1], new Type[] { typeof(string) });
            }
            if (_method != null)
            {
                try
                {
                    // The null target means only static methods can be called; exceptions from the
                    // call are logged and do not stop the guide.
                    _method.Invoke(null, _params);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                }
            }
        }
    }
    #region ClientScript
    /// <summary>
    /// "0" hides all three skill buttons, "1" shows only Weapon1, "2" also shows Weapon2 and
    /// removes its lock, and "3" shows all three and removes both locks; any other value changes
    /// nothing.
    /// </summary>
    public static void SetBattleSkillBtn(string type)
    {
        if (BattleUIController.Instance != null)
        {
            if (type == "0")
            {
                BattleUIController.Instance.Weapon1Skill_RollButton.gameObject.SetActive(false);
                BattleUIController.Instance.Weapon2Skill_RollButton.gameObject.SetActive(false);
                BattleUIController.Instance.DaZhao_RollButton.gameObject.SetActive(false);
            }
            else if (type == "1")
            {
                BattleUIController.Instance.Weapon1Skill_RollButton.gameObject.SetActive(true);
                BattleUIController.Instance.Weapon2Skill_RollButton.gameObject.SetActive(false);
                BattleUIController.Instance.DaZhao_RollButton.gameObject.SetActive(false);
            }
            else if (type == "2")
            {
                BattleUIController.Instance.Weapon1Skill_RollButton.gameObject.SetActive(true);
                BattleUIController.Instance.Weapon2Skill_RollButton.gameObject.SetActive(true);
                BattleUIController.Instance.Weapon2Skill_RollButton.gameObject.transform.Find("MaskLock").gameObject.SetActive(false);
                BattleUIController.Instance.DaZhao_RollButton.gameObject.SetActive(false);
            }
            else if (type == "3")
            {
                BattleUIController.Instance.Weapon1Skill_RollButton.gameObject.SetActive(true);
                BattleUIController.Instance.Weapon2Skill_RollButton.gameObject.SetActive(true);
                BattleUIController.Instance.Weapon2Skill_RollButton.gameObject.transform.Find("MaskLock").gameObject.SetActive(false);
                BattleUIController.Instance.DaZhao_RollButton.gameObject.SetActive(true);
                BattleUIController.Instance.DaZhao_RollButton.gameObject.transform.Find("MaskLock").gameObject.SetActive(false);
            }
        }
    }
    public static void AddTeammateTemp(string heroId)
    {
        // Only a positive number is acted on. A temporary teammate is added only when team slot 0
        // is empty, with 3 when the id matches slot 1's hero and 4 otherwise, and
        // UnlockSkillHeroId is set to 4 in both cases.
        int id = 0;
        if (int.TryParse(heroId, out id) && id > 0)
        {
            if (GameRunningData.Instance.BattleHeroTeam[1].HeroId == id)
            {
                if (!GameRunningData.Instance.BattleHeroTeam.ContainsKey(0))
                {
                    BattleScene.Instance.AddTeammateTemp(3);
                }
            }
            else
            {
                if (!GameRunningData.Instance.BattleHeroTeam.ContainsKey(0))
                {
                    BattleScene.Instance.AddTeammateTemp(4);
                }
            }
            BattleUIController.Instance.UnlockSkillHeroId = 4;
        }
    }
    public static void ShowGiftXt()
    {
        // Opens the gift window with gift 34; its third callback opens a confirm panel whose own
        // callback closes the gift window. Any exception is sent to the debug log.
        GiftData xtGiftData = DataManager.GiftDatas.GetObject(34);
        try
        {
            Gift Giftwindow = HudManager.Instance.OpenHud(HudType.GiftJueSeXt).BaseWin as Gift;
            //Xt

            Giftwindow.Show(xtGiftData, null, () =>
            {
                (HudManager.Instance.OpenHud(HudType.PanelComfirm).BaseWin as PanelComfirmController).ShowInfo(null, () =>
                    {
                        HudManager.Instance.CloseHud(HudType.GiftJueSeXt);
                    });
            });
        }
        catch (Exception e)
        {
            CallJavaManager.Instance.DebugLog("GuideUIControler.ShowGiftXt:" + e.ToString(), "Debug1", false);
        }
    }


    public static void ShowGiftBj()
    {
        // The gift window with gift 32 opens only when the function check passes.
        Boolean flag = HXController.Instance.CheckFuncIsActive(EnumHelper.GetDescription(HXController.HxFuncType.GiftBanJia), HXController.GiftFuncType.IsOpen);


        if (flag)
        {
            GiftData bjGiftData = DataManager.GiftDatas.GetObject(32);
            Gift Giftwindow = HudManager.Instance.OpenHud(HudType.GiftBanJia).BaseWin as Gift;
            //BanJia
            Giftwindow.Show(bjGiftData, () =>
            {

            }, null);
        }
    }

    public static void ShowGiftGoldWeapon()
    {
        // Shown only when the function is active and the skin has not been bought.
        Boolean flag = HXController.Instance.CheckFuncIsActive(EnumHelper.GetDescription(HXController.HxFuncType.GiftWeapon), HXController.GiftFuncType.IsOpen);

        if (flag)
        {
            if (GameRunningData.Instance.GoldWeaponSkinIsBuy == false)
            {
                GiftData goldweaponGiftData = DataManager.GiftDatas.GetObject(29);
                Gift Giftwindow = HudManager.Instance.OpenHud(HudType.GiftWeapon).BaseWin as Gift;
                Giftwindow.Show(goldweaponGiftData, null, null);
            }
        }
    }
    public static void ShowGiftXs()
    {
        // If the free gift was already bought, the next offer follows at once; otherwise gift 35
        // opens and ShowGiftZx runs from either of its callbacks.
        if (GameRunningData.Instance.FreeGiftIsBuy)
        {
            ShowGiftZx();
        }
        else
        {
            GiftData xsGiftData = DataManager.GiftDatas.GetObject(35);
            Gift Giftwindow = HudManager.Instance.OpenHud(HudType.GiftFree).BaseWin as Gift;
            //Zx
            Giftwindow.Show(xsGiftData, ShowGiftZx, ShowGiftZx);
        }

    }

    public static void ShowGiftZx()
    {
        // The gift window with gift 31 opens only when the function check passes.
        Boolean flag = HXController.Instance.CheckFuncIsActive(EnumHelper.GetDescription(HXController.HxFuncType.GiftZunXiang), HXController.GiftFuncType.IsOpen);

        if (flag)
        {
            GiftData zxGiftData = DataManager.GiftDatas.GetObject(31);
            Gift Giftwindow = HudManager.Instance.OpenHud(HudType.GiftZunXiang).BaseWin as Gift;
            Giftwindow.Show(zxGiftData, () =>
            {
            }, null);
        }
    }

    public static void CheckSkipGuideLottery()
    {
        // Zone 501 is always marked finished and saved. If the lottery function is off, 502 is
        // marked as well and 503 opens; otherwise 502 opens.
        bool flag = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.Lottery);
        if (!flag)
        {
            //跳过抽奖指引
            GameRunningData.Instance.FinishedGuideZoneID.Remove(501);
            GameRunningData.Instance.FinishedGuideZoneID.Add(501);
            GameRunningData.Instance.FinishedGuideZoneID.Remove(502);
            GameRunningData.Instance.FinishedGuideZoneID.Add(502);
            GameRunningData.Save();
            Util.OpenGuide(503);
        }
        else
        {
            GameRunningData.Instance.FinishedGuideZoneID.Remove(501);
            GameRunningData.Instance.FinishedGuideZoneID.Add(501);
            GameRunningData.Save();

            Util.OpenGuide(502);
        }
    }

    public static bool IsGuiding()
    {
        bool isGuide = false;
        // True only when the PanelGuide HUD is open and its window is this controller.
        HudBase guideHud = HudManager.Instance.GetOpenHud(HudType.PanelGuide);
        if (guideHud != null)
        {
            GuideUIControler guideUICon = guideHud.BaseWin as GuideUIControler;
            if (guideUICon != null)
            {
                isGuide = true;
            }
        }
        return isGuide;
    }

    public static bool IsGuideProcess()
    {
        // An empty finished list counts as still in progress; otherwise the guide process is over
        // only when the most recently added zone is 5021 or 503.
        bool flag = true;
        if (GameRunningData.Instance.FinishedGuideZoneID.Count > 0)
        {
            int lastFinishGuideId = GameRunningData.Instance.FinishedGuideZoneID[GameRunningData.Instance.FinishedGuideZoneID.Count - 1];
            if (lastFinishGuideId == 5021 || lastFinishGuideId == 503)
            {
                flag = false;
            }
        }
        return flag;
    }
    #endregion
}
