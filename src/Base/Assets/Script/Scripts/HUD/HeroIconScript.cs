/*
 * Drives one hero card inside hero-related HUD panels. InitData records which panel hosts the
 * card, loads the hero's shop icon and places the card by its index. For an owned hero it shows
 * level and overall value; otherwise it shows fragment progress. It then sets the stars and name.
 * OnClick marks only the matching sibling card as selected and broadcasts the chosen hero.
 * OnButtonClick either opens the get-hero panel for an unowned hero or equips the hero or partner,
 * then broadcasts HERO_CHANGE_SUCCESS. Every enabled card receives that broadcast through
 * RefreshEquip. Listeners added in OnEnable are released in OnDisable.
 */
using UnityEngine;
using Broadcast;
public class HeroIconScript : MonoBehaviour
{
    public int mId;
    public Transform heroIcon;
    public Transform currStar;
    public UILabel heroName;
    public UILabel heroFighting;
    public UILabel heroLevel;
    public GameObject lockIcon;
    public GameObject prompt;

    public GameObject starPrompt;

    public GameObject Equip;
    public UILabel fragmentCount;
    public UISlider uislider;
    public Transform mButton;
    public Transform TeamFlag;

    public HeroData mCharacterData;

    public int heroID;

    private bool mEquip;

    public HeroIconScriptPanelFlag mFlag;

    public bool IsSelected;

    public void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), RefreshEquip);

        IsSelected = false;
    }

    public void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), RefreshEquip);

    }

    public void InitData(int id, HeroData characterData)
    {
        // Hud types not listed here leave mFlag at its previous value.
        switch (HudManager.Instance.GetCurrHud(gameObject).HudType)
        {
            case HudType.PanelChangeHero:
                mFlag = HeroIconScriptPanelFlag.PanelChangeHero;
                break;
            case HudType.PanelHero:
                mFlag = HeroIconScriptPanelFlag.PanelHero;
                break;
            case HudType.PanelGetHero:
                mFlag = HeroIconScriptPanelFlag.PanelGetHero;
                break;
        }

        mCharacterData = characterData;
        mId = id;
        heroID = characterData.Id;

        // Activates the TeamFlag child whose name is the hero's team position as an integer.
        TeamFlag.SetChildActive(((int)HeroControler.Instance.GetHeroTeamPos(heroID)).ToString());

        // Clears any earlier icon, so a card initialised again does not hold two icons.
        heroIcon.DestroyAllChild();

        Transform heroIconTransform = null;
        if (!string.IsNullOrEmpty(mCharacterData.PrefabShopIconPath))
        {
            heroIconTransform = PoolManager.Instance.BorrowResource(mCharacterData.PrefabShopIconPath).transform;
            heroIcon.AttachChild(heroIconTransform);
            heroIconTransform.localPosition = Vector3.zero;

            foreach (UI2DSprite sprite in heroIconTransform.GetComponentsInChildren<UI2DSprite>())
            {
                // Raises every icon sprite by two depth levels, so it draws above card widgets of
                // lower depth.
                sprite.depth += 2;
            }
        }

        bool isHave = Util.IsHaveHero(heroID);
        float offset = 0;
        if (HudManager.Instance.GetCurrHud(gameObject).HudType == HudType.PanelHero)
        {
            if (isHave)
            {
                offset = 0f;
            }
            // The lock icon appears only on the PanelHero screen and only for heroes not owned.
            lockIcon.SetActive(!isHave);
        }
        else
        {
            lockIcon.SetActive(false);
        }


        // Cards are spaced 160 units apart horizontally, so id 3 sits at x = 480.
        transform.localPosition = new Vector3(160 * id + offset, 0, 0);

        int fragment = FragmentUtils.GetHeroFragment(mCharacterData.Id);

        if (isHave)
        {
            heroLevel.gameObject.SetActive(true);
            heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, heroID)).ToString();

            heroFighting.gameObject.SetActive(true);
            heroFighting.text = HeroControler.Instance.GetCurFinalOverall(characterData).ToString();

            uislider.gameObject.SetActive(false);
        }
        else
        {
            heroLevel.gameObject.SetActive(false);
            heroFighting.gameObject.SetActive(false);

            // Shows collected fragments against the total needed to unlock the hero.
            fragmentCount.text = string.Format(GlobalText.LevelText, fragment.ToString(), mCharacterData.FragmentTotal);
            // For example, 15 of 30 fragments gives 0.5; a FragmentTotal of 0 yields infinity, or
            // NaN when no fragments are held.
            uislider.value = (float)fragment / mCharacterData.FragmentTotal;
            uislider.gameObject.SetActive(true);
        }

        // The hero's highest star id is converted by GetWeaponHeroLevelID before it selects which
        // star child is shown.
        int curid=Util.GetCurMaxStarID(false, heroID);
        curid = Util.GetWeaponHeroLevelID(curid);
        currStar.SetChildActiveForStar(curid);

        heroName.text = characterData.Name;

        RefreshPrompt();

        RefreshEquip();
    }

    public void RefreshEquip(int iD = -1)
    {
        mButton.SetChildActive(string.Empty);
    }


    /// <summary>
    /// 点击HeroIcon
    /// </summary>
    public void OnClick()
    {
        // Cards on the get-hero panel ignore selection clicks.
        if (mFlag == HeroIconScriptPanelFlag.PanelGetHero)
        {
            return;
        }

        // Loads base data when InitData has not supplied it, so the id comparison below has data
        // to use.
        if (mCharacterData == null)
        {
            mCharacterData = DataManager.GetBaseHeroData(heroID);
        }

        // Walks every sibling card, including this one, so exactly the cards whose hero id matches
        // end up selected.
        foreach (Transform v in transform.parent)
        {
            HeroIconScript script = v.GetComponent<HeroIconScript>();
            if (script != null && script.mCharacterData != null)
            {
                script.SetSelected(script.mCharacterData.Id == mCharacterData.Id);

            }
        }

        // Listeners receive the hero only after the selection highlight has been updated.
        Broadcast.BroadcastMsg.Instance.Broadcast<HeroData>(MSG_HUD.SELECTED_HERO_IN_PANELHERO.ToString(), mCharacterData);  
    }

    /// <summary>
    /// 点击HeroIcon orHeroUseButton
    /// </summary>
    public void OnButtonClick()
    {
        if (mCharacterData == null)
        {
            mCharacterData = DataManager.GetBaseHeroData(heroID);
        }

        // An unowned hero opens the get-hero panel with its data instead of being equipped.
        if (!Util.IsHaveHero(heroID))
        {
            PanelGetHeroControler panel = HudManager.Instance.OpenHud(HudType.PanelGetHero).BaseWin as PanelGetHeroControler;
            panel.InitUI(mCharacterData);
        }
        else
        {
            if (!mEquip)
            {
                if (mCharacterData.Type == HeroData.TYPE_HERO)
                {
                    AudioManager.PlaySound(AudioManager.CharacterOnFilePath, 0.1f);
                    AudioManager.PlaySound(mCharacterData.SetBattleSound, 0.1f);

                    // Writes the hero's favourite weapon into slot 0 of the current weapons array,
                    // then stores a new BattleHeroData that carries that same array.
                    BattleHeroData data = GameRunningData.Instance.BattleHero;
                    BattleWeapon[] weapons = data.Weapons;
                    weapons[0] = new BattleWeapon()
                    {
                        WeaponId = mCharacterData.FavoriteWeaponID
                    };

                    GameRunningData.Instance.BattleHero = new BattleHeroData()
                    {
                        HeroId = mCharacterData.Id,
                        Weapons = weapons
                    };

                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
                }
                else if (mCharacterData.Type == HeroData.TYPE_TEAMMATE)
                {
                    PartnerControler.Instance.SetPartnerEquip(true, heroID);
                }
                // Every enabled card listens for this message through RefreshEquip.
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
            }
            else
            {
                if (mCharacterData.Type == HeroData.TYPE_HERO)
                {
                }
                else if (mCharacterData.Type == HeroData.TYPE_TEAMMATE)
                {
                    PartnerControler.Instance.SetPartnerEquip(false, heroID);
                }
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
            }
        }
    }

    private void ScrollToThis()
    {
        // When the card sits beyond 300 units right or 275 units left of the view, the panel
        // springs so that the card comes into view.
        if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x > 300)
        {
            UIPanel panel = transform.parent.parent.GetComponent<UIPanel>();
            if (panel != null)
            {
                UIScrollView view = panel.GetComponent<UIScrollView>();

                Vector3 pos = -panel.cachedTransform.InverseTransformPoint(transform.position);

                if (!view.canMoveHorizontally) pos.x = panel.cachedTransform.localPosition.x;
                if (!view.canMoveVertically) pos.y = panel.cachedTransform.localPosition.y;

                // Clamps the target, so mId 10 gives max(-830, -1268) = -830.
                pos.x = Mathf.Max(-830f, -188f - 108 * mId);

                SpringPanel.Begin(panel.cachedGameObject, pos, 6);
            }
        }
        else if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x < -275)
        {
            UIPanel panel = transform.parent.parent.GetComponent<UIPanel>();
            if (panel != null)
            {
                UIScrollView view = panel.GetComponent<UIScrollView>();

                Vector3 pos = -panel.cachedTransform.InverseTransformPoint(transform.position);

                if (!view.canMoveHorizontally) pos.x = panel.cachedTransform.localPosition.x;
                if (!view.canMoveVertically) pos.y = panel.cachedTransform.localPosition.y;

                // For mId 2 this gives min(-188, 28) = -188, so the view never scrolls right of
                // -188.
                pos.x = Mathf.Min(-188, -188f - 108 * (mId - 4));

                SpringPanel.Begin(panel.cachedGameObject, pos, 6);
            }
        }
    }

    private void RefreshPrompt()
    {
    }

    public void SetSelected(bool isSelected)
    {
        IsSelected = isSelected;
        if (mCharacterData != null)
        {
            // Expects a Selected object under Card_Longke/Root/ and the hero's prefab name.
            transform.Find("Card_Longke/Root/" + mCharacterData.PrefabName + "/Selected").gameObject.SetActive(isSelected);
        }
    }
}
