/*
 * Shows a boss's health bar, either as stacked coloured segments or, in gold quests, as a single
 * bar split into three stages. ShowBossBlood sets the bar up, switches to boss music except in
 * gold and final boss levels, and shows the boss name and defence attribute. UpdateLifeBar sets a
 * target fraction and starts one of two coroutines that step the displayed value towards it every
 * 0.05 s. Both coroutines call HideBlood once the value reaches 0. The segmented path mirrors
 * BossArmor's, with a different sprite index table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossBlood : LifeBar
{
    public Sprite[] blood = new Sprite[10];

    private int _splitNum = 1;
    public UI2DSprite nextBlood;
    public UI2DSprite curBlood;
    public UILabel lifeSplitCount;
    public UILabel bossName;
    public UISlider uislider;
    public GameObject questGoldStage;
    /// <summary>
    /// The gold quest stage shown last. ShowBossBlood resets it to 1, the full-health stage, so no
    /// stage tween plays when the bar first appears.
    /// </summary>
    int lastQuestGoldStage = 0;

    public BossArmor _bossArmor;

    /// <summary>
    /// threeBlood is also used by the gold quest animation, one entry per stage.
    /// </summary>
    private List<int> threeBlood = new List<int> { 7, 6, 5 };
    private List<int> sixBlood = new List<int> { 7, 6, 5, 4, 3, 2 };
    private List<int> nineBlood = new List<int> { 7, 5, 6, 5, 4, 3, 2, 1, 0 };
    private List<int> currBloodList = new List<int>();
    private int _remainSplitNum;
    private float _lifeScale;
    private float _lifeScaleTemp;
    private float _delta;
    private bool isChanging;
    private int changeFlag;

    public void ShowBossBlood(ZombieData zombieData)
    {
        ShowBossBlood(zombieData.LifeSplit, zombieData.Name, zombieData.DefenceType);
    }

    public void ShowBossBlood(int splitNum = 1,string sbossName = "", int attributeRestraint = 0)
    {
        this.transform.parent.gameObject.SetActive(true);
        // Gold levels keep the current music and final boss levels also skip the boss track; every
        // other level type switches to it.
        if (BattleScene.Instance.levelData.Type == (int)LevelManager.Type.Gold)
        {
        }
        else if (BattleScene.Instance.levelData.Type != (int)LevelManager.Type.FinalBoss)
        {
            AudioManager.Instance.PlayMusic(AudioManager.BossFilePath, 0.5f);
        }

        _splitNum = splitNum;
        _remainSplitNum = _splitNum - 1;
        _lifeScale = 1;
        _lifeScaleTemp = _lifeScale;
        _delta = 0.003f;
        switch (_splitNum)
        {
            case 3:
                currBloodList = threeBlood;
                break;
            case 6:
                currBloodList = sixBlood;
                break;
            // Other segment counts cycle through nineBlood; for example, 4 segments use [7, 5, 6,
            // 5].
            default:
                currBloodList = new List<int>();
                for (int i = 0; i < _splitNum; i++)
                {
                    int index = i % 9;
                    currBloodList.Add(nineBlood[index]);
                }
                break;
        }
        SetBloodUI(_splitNum, _lifeScaleTemp);

        if (bossName != null)
        {
            //名称
            bossName.text = sbossName;
        }
        isChanging = false;

        // The stage markers are visible only in gold quests.
        if (questGoldStage != null)
        {
            questGoldStage.SetActive(BattleScene.Instance.quest.objectives is QuestObjective_Gold);
        }
        lastQuestGoldStage = 1;

        // AttributeRestraint is looked up once from a child of that name and then reused. The
        // defence type number is passed to SetChildActive as the child name, for example "2" for a
        // DefenceType of 2.
        if (AttributeRestraint == null)
        {
            AttributeRestraint = this.transform.Find("AttributeRestraint");
        }
        if (AttributeRestraint != null)
        {
            TransformExtension.SetChildActive(AttributeRestraint, attributeRestraint.ToString());
        }
    }

    /// <summary>
    /// Unlike BossArmor, this override neither checks activeInHierarchy nor updates weapon tips.
    /// Gold quests take the staged animation and all others take the segmented one.
    /// </summary>
    public override void UpdateLifeBar(float lifeScale)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        _lifeScale = lifeScale;
        _delta = Mathf.Abs(_lifeScaleTemp - _lifeScale) / 50;
        if (_delta <= 0.003)
        {
            _delta = 0.003f;
        }
        isChanging = true;
        changeFlag = _lifeScaleTemp >= _lifeScale ? 1 : -1;

        if (BattleScene.Instance.quest.objectives is QuestObjective_Gold)
        {
            StartCoroutine(AnimlifeUI_GoldQuesst());
        }
        else
        {
            StartCoroutine(AnimlifeUI());
        }
    }

    private IEnumerator AnimlifeUI()
    {
        float singLifeScale = 1f / _splitNum;
        float currSplitAllScale = 0;
        float currSpliteScale = 0;
        while (isChanging)
        {
            _lifeScaleTemp -= _delta * changeFlag;
            // This is the same two-way snap as in BossArmor: with changeFlag 1 the loop stops when
            // the value falls to the target, and with -1 when it rises to it.
            if (_lifeScaleTemp * changeFlag <= _lifeScale * changeFlag)
            {
                _lifeScaleTemp = _lifeScale;
                isChanging = false;
            }
            currSplitAllScale = _lifeScaleTemp - singLifeScale * _remainSplitNum;
            if (changeFlag == 1)
            {
                if (currSplitAllScale <= 0 && _remainSplitNum > 0)
                {
                    currSplitAllScale = singLifeScale;
                    --_remainSplitNum;
                }
            }
            else
            {
                if (currSplitAllScale > singLifeScale)
                {
                    currSplitAllScale -= singLifeScale;
                    ++_remainSplitNum;
                }
            }
            currSpliteScale = currSplitAllScale / singLifeScale;
            SetBloodUI(_remainSplitNum + 1, currSpliteScale);
            // Checked on every step, so HideBlood runs as soon as the displayed value reaches 0,
            // before the loop's last wait.
            if (_lifeScaleTemp <= 0)
            {
                HideBlood();
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void SetBloodUI(int curNum, float curLifeScale)
    {
        if (curNum <= 0)
        {
            return;
        }
        int index = currBloodList[curNum - 1];
        curBlood.sprite2D = blood[index];
        if (curNum > 1)
        {
            int nextIndex = currBloodList[curNum - 2];
            nextBlood.sprite2D = blood[nextIndex];
        }
        else
        {
            nextBlood.sprite2D = null;
        }
        if (_splitNum >= 2)
        {
            lifeSplitCount.gameObject.SetActive(true);
            lifeSplitCount.text = "x" + curNum;
        }
        else
        {
            lifeSplitCount.gameObject.SetActive(false);
        }
        uislider.value = curLifeScale;
    }

    /// <summary>
    /// Gold quests ignore segments. The slider shows the whole fraction, and the stage comes from
    /// which third of the bar it falls in.
    /// </summary>
    private IEnumerator AnimlifeUI_GoldQuesst()
    {
        while (isChanging)
        {
            _lifeScaleTemp -= _delta * changeFlag;
            //防止越界
            if (changeFlag == 1)
            {
                if (_lifeScaleTemp <= _lifeScale)
                {
                    _lifeScaleTemp = _lifeScale;
                    isChanging = false;
                }
            }
            else
            {
                if (_lifeScaleTemp >= _lifeScale)
                {
                    _lifeScaleTemp = _lifeScale;
                    isChanging = false;
                }
            }

            //显示血量百分比
            float currSpliteScale = _lifeScaleTemp / 1;
            uislider.value = currSpliteScale;

            //1对应三阶段 2对应两阶段 3对应一阶段
            int curlifeStage = 1;

            // For example, 0.8 is stage 1, 0.5 is stage 2 and 0.3 is stage 3. Values exactly on a
            // boundary go to the lower-health stage.
            if(currSpliteScale > 0.6666667f) {
                //三阶段
                curlifeStage = 1;
            }
            else if(currSpliteScale <= 0.6666667f && currSpliteScale > 0.33333334f)
            {
                //两阶段
                curlifeStage = 2;
            }
            else
            {
                //一阶段
                curlifeStage = 3;
            }
            //播放动画
            if (lastQuestGoldStage != curlifeStage)
            {
                // A stage change restarts the scale and alpha tweens from the beginning on the
                // questGoldStage child named after the new stage.
                lastQuestGoldStage = curlifeStage;
                var tran = questGoldStage.transform.FindChild(lastQuestGoldStage.ToString());
                if (tran != null)
                {
                    var tweenScale = tran.GetComponent<TweenScale>();
                    var tweenAlpha = tran.GetComponent<TweenAlpha>();

                    tweenScale.enabled = true;
                    tweenScale.ResetToBeginning();

                    tweenAlpha.enabled = true;
                    tweenAlpha.ResetToBeginning();
                }
            }
            // Maps each stage to a sprite through threeBlood: stage 1 uses entry 2 (5), stage 2
            // uses entry 1 (6) and stage 3 uses entry 0 (7). The clamp keeps the index within 0 to
            // 2.
            int index = threeBlood[Mathf.Clamp(3 - curlifeStage, 0, 2)];
            curBlood.sprite2D = blood[index];

            if (_lifeScaleTemp <= 0)
            {
                HideBlood();
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
}
