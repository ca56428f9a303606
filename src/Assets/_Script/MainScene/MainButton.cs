/*
 * Tab-style buttons in which selecting one clears the others under the same parent. Selection is
 * shown by swapping the alpha of two widgets. Each selection, whether from a start-active button
 * at Start or from a click, raises the static OnGroupButtonClick event with the button's Group and
 * ButtonID.
 */
using UnityEngine;

public class MainButton : MonoBehaviour {
    public enum MainButton_Type {
        // 主页面ID
        PanelHeroInfoControler = 2,// 英雄
        PanelWeaponInfoControler = 3,// 武器
        QuestTJLUIControler = 4,// 斗本
        PanelShopControler = 5,// 商店
        PanelVipControler = 6,// 会员
        DailyAwardsUIControler = 7,// 签到
        MapUIControler = 8,// 战斗
        PanelHeroWeaponChangeControler = 9,
        MapTJLUIControler = 10,// 图鉴
        GiftUIControler = 11,// 礼包
        PanelWeaponInheritControler = 12,// 武器传承
        PanelWeaponSelControler = 13,// 武器商店
        PanelJueJinControler = 14,// 橙武附魔
        PanelRoleUpgradeAndUpstar = 15,//角色升级与升星
    }

    // 按钮组（Group）
    public enum Tag_Group {
        /// <summary>
        /// Has the same value as GiftUIControler, 11, so a group number can be compared with a main
        /// panel ID.
        /// </summary>
        GIFT = MainButton_Type.GiftUIControler,// 礼包
    }

    // 组内按钮（ButtonID）
    public enum Tag_Button {
        Gift_Hero = 1,// 角色礼包
        Gift_Weapon = 2,// 武器礼包
        Gift_FreeGift = 3,// 新手/特惠礼包
        Gift_FuHuo = 4,// 复活礼包
        Gift_ShouCong = 5,// 首充礼包
    }

    public int ButtonID = 0;// 主面板按钮ID
    public UIWidget activeSprite;
    public UIWidget UNactiveSprite;
    public bool startsActive = false;
    /// <summary>
    /// Current selection state. Set changes the widgets only when this differs from the requested
    /// state.
    /// </summary>
    public bool mIsActive = false;
    public int Group;
    private bool initFlag = false;

    public delegate void EventGroupButton(int Group, int ID);

    public static event EventGroupButton OnGroupButtonClick;

    public virtual void Start() {
        if (!initFlag)
        {
            // The flag starts as the opposite of startsActive so that Set's inequality check
            // passes and the widget alphas get set on the first call.
            mIsActive = !startsActive ? true : false;
            Set(startsActive);
            if (mIsActive)
            {
                // Runs only when startsActive is true, so the event is raised once for the button
                // that starts selected.
                OnGroupButtonClick(Group, ButtonID);
            }

            initFlag = true;
        }
    }

    public virtual void OnClick() {
        // Marking the button as initialised here makes a later Start do nothing, so a click made
        // before Start is not undone.
        initFlag = true;

        Set(true);
        OnGroupButtonClick(Group, ButtonID);

    }


    public void Set(bool state) {
        if (mIsActive != state)
        {
            if (state)
            {
                // 第一步：置其他类型按钮为未选中的状态
                foreach (MainButton item in transform.parent.GetComponentsInChildren<MainButton>())
                {
                    if (item != this) item.Set(false);
                }
            }

            // 第二步：设置其当前状态
            mIsActive = state;
            if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
            if (UNactiveSprite != null) UNactiveSprite.alpha = mIsActive ? 0f : 1f;
        }
    }
}
