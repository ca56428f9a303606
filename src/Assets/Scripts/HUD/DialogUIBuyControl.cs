/*
 * Gem-purchase dialog. ShowBuyGemsDialogNoXINSHOU can fill the root's named children with price
 * and gem count and wire Ok to start the store purchase. Otherwise it starts the purchase at once
 * and moves the panel off-screen. On success the gems and gold for that BuyData id are granted,
 * the dialog closes and the stored callback runs. On failure a Buy_Fail dialog is opened on top.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogUIBuyControl : DialogBean {

    private BuyData _buydata;
    System.Action buyCallback;

    public DialogUIBuyControl () {
    }

    /// <summary>
    /// Returns the dialog transform when it is shown, and null when the purchase is triggered
    /// directly.
    /// </summary>
    public Transform ShowBuyGemsDialogNoXINSHOU (bool showDialog, BuyData _buydata, System.Action _buyCallback=null) {

        buyCallback = _buyCallback;

        if (showDialog) {
            // Brings the panel back in case an earlier direct purchase moved it off-screen through
            // OnCloseClick2.
            transform.localPosition = Vector3.zero;
            for(int i=0;i<root.childCount;i++) {
                GameObject go = root.GetChild (i).gameObject;
                if(go.name.Equals ("Label")) {
                    go.GetComponent<UILabel>().color = GlobalText.TipColor;
                    go.GetComponent<UILabel>().text = string.Format (GlobalText.Not_Enough_Gems, _buydata.Price, _buydata.Gem);
                } else if(go.name.Equals ("Title")) {
                    go.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
                } else if(go.name.Equals ("Count")) {
                    go.GetComponent<UILabel>().text = "x"+_buydata.Gem;
                } else if(go.name.Equals ("Ok")) {
                    go.GetComponentInChildren<UILabel> ().text = GlobalText.GouMaiQueding;
                    List<EventDelegate> lst = go.GetComponent<UIButton>().onClick;
                    // Cleared first so the reused button holds one purchase handler, not one per
                    // earlier show.
                    lst.Clear ();
                    EventDelegate.Add (lst, () => {

                        PGIAPManager.sharedInstance.BuyItemTrigger (_buydata.Id, CallbackBuySuccess, CallbackBuyFailed);

                    });
                } else if(go.name.Equals ("Gem")) {
                    go.gameObject.SetActive (true);
                }
            }
            return transform;
        } else {
            // In direct mode the dialog is still active and counted in showSize; only its position
            // changes, and CallbackBuySuccess closes it later.
            PGIAPManager.sharedInstance.BuyItemTrigger (_buydata.Id, CallbackBuySuccess, CallbackBuyFailed);
            OnCloseClick2 ();
        }

        return null;

    }

    public override void OnCloseClick () {
        // Moves the panel back from any off-screen position before the base close hides it.
        transform.localPosition = Vector3.one;

        base.OnCloseClick ();
    }

    public override void OnOkClick () {

        transform.localPosition = Vector3.one;

        base.OnOkClick ();
    }

    public void OnCloseClick2 () {
        // Hides the panel visually without closing it, by placing it far out on the x axis.
        transform.localPosition = new Vector3(1000000,0,0);
    }

    void CallbackBuySuccess (BuyData _item) {

        // Reward amounts are re-read by id from DataManager. If no entry is found nothing is
        // granted, but the dialog still closes and the callback still runs.
        BuyData item = DataManager.GetBuyDataByID (_item.Id);
        if (item != null) {
            Util.GetItem (Item_Type.Gem, 0, item.Gem, true);
            Util.GetItem (Item_Type.Gold, 0, item.Gold, true);
        }
        Debug.Log ("CallbackBuySuccess:" + _item.ToString ());

        // Closes before the callback, so the callback sees the dialog hidden and the count
        // decremented.
        OnCloseClick ();
        if(buyCallback!=null) {
            buyCallback();
        }
    }
    /// <summary>
    /// This dialog is not closed here; a Buy_Fail dialog is stacked above it.
    /// </summary>
    void CallbackBuyFailed (BuyData _item) {
        DialogUIControl dialogUIControl = (HudManager.Instance.OpenHud (HudType.PanelDialog).BaseWin as DialogUIControl);
        dialogUIControl.ShowBuyFail (GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }

}
