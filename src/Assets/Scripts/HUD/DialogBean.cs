/*
 * Base class for the dialog panels shown inside the PanelDialog host. Show activates the panel
 * and, only while a BattleScene instance exists, saves the current time scale and pauses by
 * setting it to 0. Each close path restores that scale, decrements the host's shared showSize
 * counter and hides the panel. When the counter reaches 0 the whole host closes. OnCloseClick also
 * plays the back sound; OnOkClick does not.
 */
using UnityEngine;

public class DialogBean : MonoBehaviour {
    /// <summary>
    /// Time scale captured by Show so the two close handlers can put it back; it stays 0 until a
    /// Show runs during battle.
    /// </summary>
    float beforeTime;
    public Transform root;

    public DialogBean() {
    }

    public virtual Transform Show() {

        gameObject.SetActive(true);
        if (BattleScene.Instance != null) {
            beforeTime = TimeManager.GetTimeScale();
            TimeManager.SetTimeScale(0);
        }
        return transform;
    }

    public virtual void OnCloseClick() {
        if (BattleScene.Instance != null) {
            TimeManager.SetTimeScale(beforeTime);
        }
        (HudManager.Instance.GetOpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).showSize--;
        gameObject.SetActive(false);
        AudioManager.PlaySound(AudioManager.BackFilePath);
        // The host is fetched again after the decrement. The last open dialog, the one that brings
        // the count to 0, closes the PanelDialog hud.
        if (HudManager.Instance.GetOpenHud(HudType.PanelDialog) != null) {
            if ((HudManager.Instance.GetOpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).showSize == 0) {
                HudManager.Instance.CloseHud(HudType.PanelDialog);
            }
        }
    }

    public virtual void OnOkClick() {
        if (BattleScene.Instance != null) {
            TimeManager.SetTimeScale(beforeTime);
        }

        (HudManager.Instance.GetOpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).showSize--;
        gameObject.SetActive(false);

        if (HudManager.Instance.GetOpenHud(HudType.PanelDialog) != null) {
            if ((HudManager.Instance.GetOpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).showSize == 0) {
                HudManager.Instance.CloseHud(HudType.PanelDialog);
            }
        }
    }

}
