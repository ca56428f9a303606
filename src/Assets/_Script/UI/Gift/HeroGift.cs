/*
 * A Gift whose Show only defers to the base class, adding an IAP purchase entry point and its own
 * close handling.
 */
using UnityEngine;
using Broadcast;

public class HeroGift : Gift
{
   

    #region 继承  
    public override Transform Show(GiftData _giftData, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        Transform trans = base.Show(_giftData, _sucessCallback, _closeCallback);
     
        return trans;
    }
    #endregion


    #region gift buy
    /// <summary>
    /// Stores both callbacks, and only for IAP-type gifts logs the click and starts the purchase
    /// with CallbackBuyGiftSuccess and CallbackBuyFailed as results; other types just keep the
    /// callbacks.
    /// </summary>
    public void GiftBuyEvent(GiftData giftData, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        sucessCallback = _sucessCallback;
        closeCallback = _closeCallback;
        if (giftData.Type == (int)GiftData.Type_Code.IAP)
        {
            CollectInfoManager.Click_GiftIAP(new string[] { giftData.TalkingDataID });
            PGIAPManager.sharedInstance.BuyItemTrigger(giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);

            
        }
    }
    #endregion



    /// <summary>
    /// Restores the time scale saved in beforeTime when a battle scene exists; a stored close
    /// callback then replaces the default close sound and hud close.
    /// </summary>
    public override void CloseOwn()
    {

        if (BattleScene.Instance != null)
        {
            TimeManager.SetTimeScale(beforeTime);
        }
        if (closeCallback != null)
        {
            closeCallback();
        }
        else
        {
            if (_hudBase.hcd != null)
            {
                AudioManager.PlaySound(_hudBase.hcd.CloseSound);
            }
            HudManager.Instance.CloseHud(_hudBase.HudType);
        }
    }
}
