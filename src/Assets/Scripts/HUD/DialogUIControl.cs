/*
 * Host window for dialog prefabs kept as children of OtherTransform. Show finds a dialog by name,
 * borrowing and attaching Hud/DialogItem/<name> from PoolManager on first use. It gives the dialog
 * and the host the next depth above 600 on the DialogUI sorting layer, calls the dialog's own Show
 * and counts it in showSize. DialogBean close handlers decrement that count and close the host at
 * 0. The Show* helpers fill the dialog's named root children and rewire its buttons, or hand the
 * work to the dialog's own component.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DialogUIControl : BaseWin {
    public Transform OtherTransform;
    EventDelegate onOkClickEventDelegate;
    EventDelegate onCloseClickEventDelegate;
    /// <summary>
    /// Static, so shared by every host instance: the highest depth handed out so far. Each Show
    /// takes the next value so newer dialogs sort above older ones.
    /// </summary>
    public static int currMaxDepth;

    /// <summary>
    /// Dialogs shown and not yet closed; decremented by DialogBean's close handlers, and the host
    /// closes when it reaches 0.
    /// </summary>
    public int showSize=0;
    public DialogUIControl() {
    }
    void Awake () {
        gameObject.SetActive (true);
        transform.localPosition = Vector3.zero;
        OtherTransform.SetChildActive(string.Empty);
    }

    public virtual Transform Show(string other) {

        // An existing child with this name is reused, so each dialog name has one instance and
        // showing it again overwrites its content.
        Transform trans = OtherTransform.Find (other);
        if(trans==null) {
            trans = PoolManager.Instance.BorrowResource("Hud/DialogItem/" + other).transform;
            OtherTransform.AttachChild (trans);
        }
        // Depth restarts from 600 when nothing is open or the value fell below 600. The first show
        // gets 601, a stacked second gets 602, and after all close the next show is 601 again.
        if (showSize == 0 || currMaxDepth < 600) {
            currMaxDepth = 600;
        }
        currMaxDepth++;
        HudBase.Level = currMaxDepth;
        // The host panel is raised to the newest dialog's depth each time, along with the dialog's
        // own panel.
        HudBase.GetComponent<UIPanel>().depth = currMaxDepth;
        HudBase.GetComponent<UIPanel>().sortingOrder = currMaxDepth;
        HudBase.GetComponent<UIPanel>().sortingLayerName = "DialogUI";


        trans.GetComponent<UIPanel>().depth = currMaxDepth;
        trans.GetComponent<UIPanel>().sortingOrder = currMaxDepth;
        trans.GetComponent<UIPanel>().sortingLayerName = "DialogUI";

        // The dialog's Show activates it and, in battle, pauses time; showSize is counted only
        // after that call returns.
        trans.GetComponent<DialogBean>().Show ();
        showSize++;
        return trans;
    }

    public Transform ShowGuide(string text) {
        Transform trans = Show ("ShowGuide");
        // Each helper reads the named children under the dialog's DialogBean.root, not under the
        // returned transform.
        Transform root = trans.GetComponent<DialogBean>().root;
        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("Text")) {
                go.GetComponent<UILabel>().text = text;
            }
        }
        return trans;
    }

    public Transform ShowBuyFail(string titleText, string Tip1) {
        Transform trans = Show ("Buy_Fail");
        Transform root = trans.GetComponent<DialogBean>().root;
        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("tip1")) {
                go.GetComponent<UILabel>().text = Tip1;
            }else if(go.name.Equals ("Title")) {
                go.GetComponent<UILabel>().text = titleText;
            }
        }
        return trans;
    }
    /// <summary>
    /// Ok is rewired so it first closes through the dialog's OnOkClick, then runs the caller's
    /// callback. Clearing drops handlers left from an earlier show of this reused dialog.
    /// </summary>
    public Transform ShowConnectFail(string Tip1, System.Action _OnOkCallback=null) {
        Transform connect_Fail = Show ("Connect_Fail");
        Transform root = connect_Fail.GetComponent<DialogBean>().root;
        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("Ok")) {
                List<EventDelegate> lst = go.GetComponent<UIButton>().onClick;
                lst.Clear ();
                EventDelegate.Add (lst, () => {
                    connect_Fail.GetComponent<DialogBean>().OnOkClick();
                    if (_OnOkCallback != null) {
                        _OnOkCallback();
                    }
                });
            }else if(go.name.Equals ("Label")) {
                go.GetComponent<UILabel>().text = Tip1;
            }
        }
        return connect_Fail;
    }

    /// <summary>
    /// 通用tip弹窗
    /// </summary>
    /// <returns>The tip dialog.</returns>
    /// <param name="Tip1">Tip1.</param>
    /// <param name="ok">Ok.</param>
    /// <param name="close">Close.</param>
    /// <param name="_OnOkCallback">_ on ok callback.</param>
    /// <param name="_OnCloseCallback">_ on close callback.</param>
    public Transform ShowTipDialog(String Title, String Tip1, String ok, String close, System.Action _OnOkCallback=null, System.Action _OnCloseCallback=null) {
        Transform TipDialog = Show ("ShowTips");
        Transform root = TipDialog.GetComponent<DialogBean>().root;

        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("Ok")) {
                go.GetComponentInChildren<UILabel> ().text = ok;
                List<EventDelegate> lst = go.GetComponent<UIButton>().onClick;
                lst.Clear ();
                // Ok and Close each run the matching DialogBean handler first, then the caller's
                // callback, so a callback runs after the count has been decremented.
                EventDelegate.Add (lst, () => {
                    TipDialog.GetComponent<DialogBean>().OnOkClick();
                    if (_OnOkCallback != null) {
                        _OnOkCallback();
                    }
                });
            } else if(go.name.Equals ("Close")) {
                go.GetComponentInChildren<UILabel> ().text = close;
                List<EventDelegate> lst = go.GetComponent<UIButton>().onClick;
                lst.Clear ();
                EventDelegate.Add (lst, () => {
                    TipDialog.GetComponent<DialogBean>().OnCloseClick();
                    if (_OnCloseCallback != null) {
                        _OnCloseCallback();
                    }
                });
            } else if(go.name.Equals ("Text")) {
                go.GetComponent<UILabel>().text = Tip1;
            } else if(go.name.Equals ("Title")) {
                go.GetComponent<UILabel>().text = Title;
            }
        }
        return TipDialog;
    }

    /// <summary>
    /// Only the Ok button is rewired here; any other children keep what the prefab set.
    /// </summary>
    public Transform ShowRankTip(System.Action _OnOkCallback=null) {
        Transform RankTip = Show ("RankTip");
        Transform root = RankTip.GetComponent<DialogBean>().root;

        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("Ok")) {
                List<EventDelegate> lst = go.GetComponent<UIButton>().onClick;
                lst.Clear ();
                EventDelegate.Add (lst, () => {
                    RankTip.GetComponent<DialogBean>().OnOkClick();
                    if (_OnOkCallback != null) {
                        _OnOkCallback();
                    }
                });
            } 
        }
        return RankTip;
    }

    public Transform ShowDailyAward(bool now=true) {
        Transform trans = Show ("DailyAward");
        DialogDailyAward dialogDailyAward =trans.GetComponent<DialogDailyAward>();
        // Sets the mode before RefreshUI, which reads now to choose the current or next layout.
        dialogDailyAward.now = now;
        dialogDailyAward.RefreshUI();
        return trans;
    }

    public Transform ShowSignatureVerify(string tip) {
        Transform trans = Show ("SignatureVerify");
        Transform root = trans.GetComponent<DialogBean>().root;
        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("Ok")) {
                List<EventDelegate> lst = go.GetComponent<UIButton>().onClick;
                lst.Clear ();
                // Ok quits the application and never calls the dialog's close handler, so showSize
                // and the time scale are left as they are.
                EventDelegate.Add (lst, () => {
                    Application.Quit ();
                });
            } else if(go.name.Equals ("Tip")) {
                go.GetComponent<UILabel>().text = tip;
            }
        }
        return trans;
    }
    public Transform ShowGuiZe(string showname) {
        Transform trans = Show ("ShowGuiZe");
        Transform root = trans.GetComponent<DialogBean>().root;
        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("Show")) {
                // Activates the child of Show whose name equals showname.
                go.transform.SetChildActive (showname);
            }
        }
        return trans;
    }

    /// <summary>
    /// A positive gold amount goes to the gift tip instead, and gem is ignored. Otherwise the
    /// PanelDialog host opens, the BuyGem dialog is shown, and the BuyData matched to the gem
    /// amount is handed to it.
    /// </summary>
    public static void ShowBuyGemsDialog(bool showDialog, int gold, int gem, System.Action _buyCallback=null) {
        if (gold > 0) {
            GiftControler.Instance.GetGiftTip (gold, _buyCallback);
        } else {
            BuyData buyData = Util.GetBuyDataByGem (gem);
            // This Show runs even when showDialog is false, so the dialog is counted and, in
            // battle, pauses time before the buy control moves it off-screen.
            Transform trans = (HudManager.Instance.OpenHud (HudType.PanelDialog).BaseWin as DialogUIControl).Show ("BuyGem");
            trans.GetComponent<DialogUIBuyControl>().ShowBuyGemsDialogNoXINSHOU (showDialog, buyData, _buyCallback);
        }
    }

    public Transform ShowEditName(string name=null) {
        Transform trans = Show ("EditName");
        // A non-empty name goes to getRndNameSuccess, which splits on '|' and parses the JSON in
        // the second field. It must therefore be in that server-response form, not a plain name.
        if (!string.IsNullOrEmpty (name)) {
            trans.GetComponent<EditNameDialogBean>().getRndNameSuccess (name);
        }
        return trans;
    }

    public Transform ShowRedeemCode() {
        Transform trans = Show ("RedeemCode");
        return trans;
    }

    public Transform ShowGetLottery() {
        Transform trans = Show ("GetLottery");
        return trans;
    }

    public Transform ShowAbout() {
        Transform trans = Show ("About");
        return trans;
    }

    public Transform ShowHelp() {
        Transform trans = Show ("Help");
        return trans;
    }

    public Transform ShowCopyright() {
        Transform trans = Show ("Copyright");
        return trans;
    }
    public Transform ShowEndlessGiftShow(int which) {
        Transform trans = Show ("EndlessGiftShow");
        // Activates the child of Root/Gift named by the number's decimal text, for example "2".
        trans.Find ("Root/Gift").SetChildActive (which.ToString());
        return trans;
    }
    public Transform ShowWheelGet(SlotData itemData) {
        Transform trans = Show ("WheelGet");
        trans.GetComponent<DialogWheelGet>().Show (itemData);
        return trans;
    }
    public Transform ShowGetWeapon(int id, System.Action _CloseCallback=null) {
        Transform trans = Show ("WeaponStarSuccess");
        // The Get variants pass get=true for the Get title, while the StarSuccess variants pass
        // false. All four pass autoClose=false, so they stay open until closed.
        trans.GetComponent<DialogStarSuccess>().Show (true,true, id,false, _CloseCallback);
        return trans;
    }

    public Transform ShowGetHero(int id, System.Action _CloseCallback=null) {
        Transform trans = Show ("CharacterStarSuccess");
        trans.GetComponent<DialogStarSuccess>().Show (false,true, id, false, _CloseCallback);
        return trans;
    }
    public Transform ShowWeaponStarSuccess(int id, HeroData heroData=null) {
        Transform trans = Show ("WeaponStarSuccess");
        trans.GetComponent<DialogStarSuccess>().Show (true,false, id,false,null, heroData);
        return trans;
    }

    public Transform ShowHeroStarSuccess(int id) {
        Transform trans = Show ("CharacterStarSuccess");
        trans.GetComponent<DialogStarSuccess>().Show (false, false, id, false);
        return trans;
    }

    /// <summary>
    /// 武器继承
    /// </summary>
    /// <returns>The inherit warn.</returns>
    /// <param name="baseWeaponId">Base weapon identifier.</param>
    /// <param name="inheritWeaponId">Inherit weapon identifier.</param>
    /// <param name="_OnOkCallback">_ on ok callback.</param>
    public Transform ShowInheritWarn(int baseWeaponId, int inheritWeaponId, System.Action _OnOkCallback=null) {
        Transform trans = Show ("ShowInherit");
        // Ids are passed in the same order; DialogInherit puts inheritWeaponId in the first slot.
        trans.GetComponent<DialogInherit>().ShowInheritWarn (baseWeaponId, inheritWeaponId, _OnOkCallback);
        return trans;
    }
}
