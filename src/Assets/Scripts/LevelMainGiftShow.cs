/*
 * Shows a recommended gift on the level main screen and opens it on tap. OnEnable clears the hero
 * and weapon displays and starts a coroutine. After a delay, the coroutine picks a gift and draws
 * either a hero model or a weapon icon, with name, star rows, new marker and attack type. The
 * coroutine is kept in curr so that OnDisable can stop the latest run. Invoke_OpenShowGift sends
 * two special slot values straight to their panels. Any other gift goes to a gift dialog, and when
 * that dialog reports back, a new pick is made with no delay.
 */
using UnityEngine;
using System.Collections;

public class LevelMainGiftShow : MonoBehaviour {
    public Transform heroRoot;
    public Transform weaponRoot;
    public UILabel heroName;
    public UILabel weaponName;
    public Transform infoStar;
    public Transform infoStarBg;
    public Transform infoIsNew;
    public Transform attributeRestraint;
    IEnumerator curr;
    GiftData mCurShowGift;
    #region unity events
    void OnEnable()
    {
        this.weaponRoot.DestroyAllChild();
        this.heroRoot.DestroyAllChild();
        // An empty string resets the new marker before anything is chosen.
        this.infoIsNew.SetChildActive(string.Empty);
        curr = RefreshRecommendShow();
        StartCoroutine(curr);
    }
    #endregion
    IEnumerator RefreshRecommendShow(float delayTime = 0.6f)
    {
        yield return new WaitForSeconds(delayTime);
        if (!this.gameObject.activeInHierarchy) {
            yield return null;
        }
        if (GameRunningData.Instance.CurrLevel <= 1)    //一关推荐如来
        {
            mCurShowGift = DataManager.GiftDatas.GetObject(5);
        }
        else if (GameRunningData.Instance.CurrLevel == 2) //二关推荐乌古斯
        {
            mCurShowGift = DataManager.GiftDatas.GetObject(9);
        }
        else if (GameRunningData.Instance.CurrLevel == 3)   //三关推荐小丑
        {
            mCurShowGift = DataManager.GiftDatas.GetObject(11);
        }
        else
        {
            // Only levels 4 and up reach this branch, so the level check below always passes. A
            // value under 0.8 takes a pick from ShowAllGift. From 0.8 to under 0.9 gives slot
            // value 59, and 0.9 or more gives 38; for example, 0.85 gives 59.
            float random = Random.value;
            if (random < 0.8f)
                mCurShowGift = GiftControler.Instance.ShowAllGift();
            else if (GameRunningData.Instance.CurrLevel >= 2 && random < 0.9f) //10%老虎机
            {
                mCurShowGift = new GiftData();
                mCurShowGift.Type = (int)Gift_Type.Slot;
                mCurShowGift.Gift1ExtraData = 59;
                // On iOS, unless ActiveDeclaration is 1, the 59 choice becomes 38, the same result
                // as the last branch.
                if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS && PGIAPManager.sharedInstance.ActiveDeclaration != 1)//IOS避免老虎机被拒绝
                {
                    mCurShowGift = new GiftData();
                    mCurShowGift.Type = (int)Gift_Type.Slot;
                    mCurShowGift.Gift1ExtraData = 38;//40W钻石
                }
            }
            else //10%40W钻
            {
                mCurShowGift = new GiftData();
                mCurShowGift.Type = (int)Gift_Type.Slot;
                mCurShowGift.Gift1ExtraData = 38;//40W钻石
            }
        }

        // Any other gift type leaves the display as it was.
        if (mCurShowGift.Type == (int)Gift_Type.Hero)
        {
            this.weaponRoot.parent.gameObject.SetActive(false);
            this.heroRoot.parent.gameObject.SetActive(true);
            var heroData = DataManager.GetBaseHeroData(mCurShowGift.Gift1ExtraData);
            Util.ShowHero(heroData, heroData.FavoriteWeaponID, heroRoot, true);
            heroName.text = heroData.Name;
            weaponName.text = string.Empty;
            // The gift's item id is passed as a string to the new-marker children.
            infoIsNew.SetChildActive(mCurShowGift.Gift1ExtraData.ToString());
            infoStarBg.SetChildActiveForStar(heroData.MaxStar);
            // The background row shows the hero's maximum stars, and the front row shows the
            // current best star level.
            infoStar.SetChildActiveForStar(Util.GetLevel(Util.GetCurMaxStarID(false, heroData.Id)));
            attributeRestraint.SetChildActive(string.Empty);
        }
        else if (mCurShowGift.Type == (int)Gift_Type.Slot ||
            mCurShowGift.Type == (int)Gift_Type.Equip)
        {

            this.weaponRoot.parent.gameObject.SetActive(true);
            this.heroRoot.parent.gameObject.SetActive(false);
            // Slot and Equip gifts both treat Gift1ExtraData as a weapon id.
            var weaponData = DataManager.GetBaseWeaponData(mCurShowGift.Gift1ExtraData);
            Transform _trans = PoolManager.Instance.BorrowResource(weaponData.IconPrefab).transform;
            // Old children are cleared before the pooled icon is attached and reset to zero
            // position and unit scale.
            weaponRoot.DestroyAllChild();
            weaponRoot.AttachChild(_trans, true);
            _trans.localPosition = Vector3.zero;
            _trans.localScale = Vector3.one;
            _trans.GetComponent<Weapon>().updateUI(weaponData, null);
            foreach (var sp in _trans.GetComponentsInChildren<UI2DSprite>())
            {
                //isNew can't show on item
                sp.depth = sp.depth + 3;
            }
            weaponName.text = weaponData.Name;
            heroName.text = string.Empty;
            infoIsNew.SetChildActive(mCurShowGift.Gift1ExtraData.ToString());
            infoStarBg.SetChildActiveForStar(weaponData.MaxStar);
            infoStar.SetChildActiveForStar(Util.GetLevel(Util.GetCurMaxStarID(true, weaponData.Id)));
            attributeRestraint.SetChildActive(weaponData.AttackType.ToString());
        }
    }
    public void Invoke_OpenShowGift()
    {
        if (mCurShowGift == null)
        {
            return;
        }
        // Slot gifts with values other than 59 or 38 fall through to the gift dialog.
        if (mCurShowGift.Type == (int)Gift_Type.Slot)
        {
            if (mCurShowGift.Gift1ExtraData == 59)
            {
                HudManager.Instance.OpenHud(HudType.PanelSlot, true, HudType.Level_PanelMain, true);
                return;
            }
            else if (mCurShowGift.Gift1ExtraData == 38)
            {
                GameUIControler.m_pIns.InvokeOpenShopFragment();
                return;
            }
        }
        // Replacing curr here keeps OnDisable stopping the newest coroutine.
        GiftControler.Instance.ShowGiftDialog(mCurShowGift, delegate()
        {
            curr = RefreshRecommendShow(0f);
            StartCoroutine(curr);
        }, null);
        // Only gifts that reach the dialog are reported.
        CollectInfoManager.Click_GiftIAP_LevelMain(mCurShowGift.TalkingDataID);
    }

    void OnDisable()
    {
        if (curr != null)
        {
            StopCoroutine(curr);
        }
    }
}
