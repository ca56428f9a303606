/*
 * Base behaviour for guide story objects: it tracks whether the guide should advance automatically
 * and wires a Skip child to the guide panel's SkipGuide.
 */
using UnityEngine;
using Broadcast;

public class GuideStoryControler : MonoBehaviour
{
    /// <summary>
    /// Set true on every enable and false once GUIDE_SKIP is broadcast, so ShowGuideOver only
    /// advances guides that were not skipped.
    /// </summary>
    protected bool mAutoNextGuide;
    #region show
    public void ShowGuideOver()
    {
        if (mAutoNextGuide)
        {
            GuideUIControler uiControler = HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler;
            uiControler.ShowGuideOver();
        }
    }

    public void OnEnable()  
    {
        mAutoNextGuide = true;
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GUIDE_SKIP.ToString(), SetGuideSkip);       
    }

    public void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GUIDE_SKIP.ToString(), SetGuideSkip);
    }

    private void SetGuideSkip()
    {
        mAutoNextGuide = false;
    }
    #endregion   

    #region button
    public void OnClick()
    {
        // Without a Skip child this click does nothing.
        Transform skipBtn = transform.FindChild("Skip");
        if (skipBtn != null)
        {
            skipBtn.gameObject.SetActive(true);
            // Clearing first keeps repeated OnClick calls from stacking skip handlers.
            skipBtn.GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Add(skipBtn.GetComponent<UIButton>().onClick, delegate()
            {
                GuideUIControler uiControler = HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler;
                uiControler.SkipGuide();
            });
        }
    }
    #endregion

}
