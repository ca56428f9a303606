/*
 * Fills up to four optional labels with a description of a gift's contents. InitData clears every
 * assigned label, then passes the five gift slots to ShowGiftDesc. ShowGiftDesc chooses a label by
 * the slot's type code, so a later slot of the same type overwrites an earlier one.
 */
using UnityEngine;

public class ShopGiftController : MonoBehaviour
{
    public UILabel Gold;
    public UILabel Gem;
    public UILabel Exp;
    public UILabel Fragment;

    private GiftData _giftData;
    

    void OnEnable()
    {
       
    }
    void OnDisable()
    {
        
    }

    public void InitData(GiftData giftData)
    {
        _giftData = giftData;

        // Each label may be unassigned, so every write is guarded by a null check.
        if (Gold != null)
        {
            Gold.text = string.Empty;
        }

        if (Gem != null)
        {
            Gem.text = string.Empty;
        }

        if (Exp != null)
        {
            Exp.text = string.Empty;
        }

        if (Fragment != null)
        {
            Fragment.text = string.Empty;
        }

        ShowGiftDesc(_giftData.Gift1Type, _giftData.Gift1ExtraData, _giftData.Gift1Amount);
        ShowGiftDesc(_giftData.Gift2Type, _giftData.Gift2ExtraData, _giftData.Gift2Amount);
        // Slots 3 to 5 carry no extra data, so 0 is passed as the hero id.
        ShowGiftDesc(_giftData.Gift3Type, 0               , _giftData.Gift3Amount);
        ShowGiftDesc(_giftData.Gift4Type, 0               , _giftData.Gift4Amount);
        ShowGiftDesc(_giftData.Gift5Type, 0               , _giftData.Gift5Amount);
    }

    private void ShowGiftDesc(int type, int extraData, int amount)
    {
        // A type code that matches none of these branches leaves all labels unchanged.
        if (type == 0) 
        {
            if (Gold != null)
            {
                Gold.text = string.Format(GlobalText.GoldDesc1, amount);
            }
        }
        else if (type == 1) 
        {
            if (Gem != null)
            {
                Gem.text = string.Format(GlobalText.GemDesc1, amount);
            }
        }
        else if (type == 12) 
        {
            if (Exp != null)
            {
                Exp.text = string.Format(GlobalText.ExpDesc1, amount);
            }
        }
        else if (type == 6) 
        {
            // Type 6 ignores amount and shows the FragmentTotal of the hero found by extraData;
            // nothing is shown if that lookup returns null.
            HeroData _heroData = DataManager.GetBaseHeroData(extraData);

            if (_heroData != null && Fragment != null)
            {
                Fragment.text = "x" + _heroData.FragmentTotal;
            }
        }
        else if (type == 2) 
        {
            // Type 2 also writes the Fragment label, so when type 6 and type 2 slots both occur,
            // the later slot's text remains.
            if (Fragment != null)
            {
                Fragment.text = string.Format(GlobalText.NumDesc1, amount);
            }
        }
    }
}
