/*
 * Init fills the text of direct child labels named Text1 to Text5 from the matching GlobalText
 * strings and leaves other children untouched.
 */
using UnityEngine;

public class MainTouSu : BaseWin {

    #region 初始化面板
    /// <summary>
    /// 初始化主面板
    /// </summary>
    public override void Init() {
        base.Init();

        Transform tempTrans;

        // Only direct children are scanned, not deeper descendants. Each matching child needs a
        // UILabel, or GetComponent returns null and the assignment throws.
        for (int i = 0; i < transform.childCount; i++) {
            tempTrans = transform.GetChild(i);

            if (tempTrans.name.Equals("Text1")) {
                tempTrans.GetComponent<UILabel>().text = GlobalText.TousuText1;
            } else if (tempTrans.name.Equals("Text2")) {
                tempTrans.GetComponent<UILabel>().text = GlobalText.TousuText2;
            } else if (tempTrans.name.Equals("Text3")) {
                tempTrans.GetComponent<UILabel>().text = GlobalText.TousuText3;
            } else if (tempTrans.name.Equals("Text4")) {
                tempTrans.GetComponent<UILabel>().text = GlobalText.TousuText4;
            } else if (tempTrans.name.Equals("Text5")) {
                tempTrans.GetComponent<UILabel>().text = GlobalText.TousuText5;
            }

        }
    }
    #endregion
}
