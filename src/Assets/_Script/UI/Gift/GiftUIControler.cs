/*
 * Switches the gift panel between its gift pages in response to group button clicks. While enabled
 * it listens to MainButton.OnGroupButtonClick and clicks the default button so a page shows at
 * once. Each click of a GIFT-group button activates one child of giftRoot, loads that page's
 * GiftData and shows it. mLastWitch skips repeated clicks on the current page, and RefreshUI
 * clears it to force the default page to reload.
 */
using UnityEngine;

public class GiftUIControler : BaseWin
{
    public Transform giftRoot;
    /// <summary>
    /// Last button handled; -1 matches no button, so the next click always rebuilds the page.
    /// </summary>
    private int mLastWitch = -1;

    public MainButton defaultBtn;


    public UILabel XinShouText1;
    public UILabel XinShouText2;

    public GameObject xianshiPrompt;


    #region show
    public override void OnEnable()
    {
        base.OnEnable();
        MainButton.OnGroupButtonClick += OnButtonClick;
        defaultBtn.OnClick();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)MainButton.Tag_Group.GIFT)
        {
            return;
        }
        if (mLastWitch == which)
        {
            return;
        }
        Transform trans = null;
        GiftData giftData = null;

        // Both labels pick the same text from whether the lucky gift has been bought.
        XinShouText1.text = GameRunningData.Instance.LuckyGiftIsBuy?"特惠":"新手";
        XinShouText2.text = GameRunningData.Instance.LuckyGiftIsBuy ? "特惠" : "新手";

        xianshiPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);

        trans = giftRoot.SetChildActive(string.Empty);
        switch (which)
        {
            case (int)MainButton.Tag_Button.Gift_Hero:                
                trans = giftRoot.SetChildActive("GiftHero");
                giftData = DataManager.GiftDatas.GetObject(11);
                trans.GetComponent<Gift>().Show(giftData);
                break;
            case (int)MainButton.Tag_Button.Gift_Weapon:
                trans = giftRoot.SetChildActive("GiftWeapon");
                giftData = DataManager.GiftDatas.GetObject(7);
                trans.GetComponent<Gift>().Show(giftData);
                break;
            case (int)MainButton.Tag_Button.Gift_FreeGift:
                // Opening the free page marks the user effective and hides the prompt that was set
                // just above.
                GameRunningData.Instance.EffectiveUser = true;
                xianshiPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);
                trans = giftRoot.SetChildActive("GiftDailyFree");
                giftData = GiftControler.Instance.GetXinShouTeHui();
                // For any gift but Id 2, a success callback reopens the default page 0.2 seconds
                // later through RefreshUI.
                if (giftData.Id != 2)
                {
                    trans.GetComponent<Gift>().Show(giftData,delegate() {
                        Invoke("RefreshUI", 0.2f);
                    });
                }
                else
                {
                    trans.GetComponent<Gift>().Show(giftData);
                }
                break;
            case (int)MainButton.Tag_Button.Gift_FuHuo:
                trans = giftRoot.SetChildActive("GiftHero");
                giftData = DataManager.GiftDatas.GetObject(10);
                trans.GetComponent<Gift>().Show(giftData);
                break;
            case (int)MainButton.Tag_Button.Gift_ShouCong:
                trans = giftRoot.SetChildActive("GiftHero");
                giftData = DataManager.GiftDatas.GetObject(12);
                trans.GetComponent<Gift>().Show(giftData);
                break;
        }
        // trans is the page activated in the switch; a which value matching no case leaves it as
        // the result of the empty-name call before the switch.
        trans.GetComponent<Gift>().dialogFlag = false;
        mLastWitch = which;
    }

    public void RefreshUI()
    {
        mLastWitch = -1;
        defaultBtn.OnClick();
    }
    #endregion
}
