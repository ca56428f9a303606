/*
 * Shows one won item as a pooled icon with its amount, and on confirm opens the mail panel over
 * whichever parent panel is open.
 */
using UnityEngine;

public class DialogWheelGet : DialogBean {
    public Transform iconRoot;
    public UILabel countText;
    public DialogWheelGet () {
    }

    public void Show(SlotData itemData) {
        // Clear old icons first so that repeated Show calls do not stack several icons under the
        // root.
        iconRoot.DestroyAllChild ();
        Transform go = PoolManager.Instance.BorrowResource (PoolManager.BigWheelItemFilePath).transform;
        iconRoot.AttachChild (go, false);
        go.localPosition = Vector3.zero;
        go.localScale = Vector3.one;
        go.GetComponent<ItemUIShow>().Init (itemData);
        //礼盒
        if ((Item_Type)itemData.Type == Item_Type.BoxWow) {
            go.FindChild("Root/"+itemData.Type).SetChildActive("Root");
        }
        countText.text ="x"+ itemData.Amount;
    }

    public override void OnOkClick () {
        base.OnOkClick ();

        // When the level main panel is open, every HUD is closed back to main before mail opens
        // under it; otherwise mail opens under the big wheel panel.
        if(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain)!=null) {
            GameUIControler.m_pIns.CloseAllHudToMain ();
            HudManager.Instance.OpenHud (HudType.PanelMail, true , HudType.Level_PanelMain);
        } else {
            HudManager.Instance.OpenHud (HudType.PanelMail, true, HudType.PanelBig_Wheel);
        }
    }
}
