/*
 * Restarts groups of NGUI UITweener components on the same GameObject. On enable it plays group 0,
 * PlayCloseTweens plays group 1, and NGUI press events play group 2 on press and group 3 on
 * release. Awake gathers the tweeners, records the from and to values of each position, scale,
 * rotation or alpha tween, and disables them all. Play writes those recorded values back before
 * restarting a group, so from or to changes made at runtime are undone on each play. Only tweeners
 * in the chosen group run; every other one is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayAllTweenerWhenEnable : MonoBehaviour
{
    private UITweener[] uiTweeners;

    private Dictionary<UITweener, Vector3> mUiTweenerFromVector3;
    private Dictionary<UITweener, Vector3> mUiTweenerToVector3;

    void Awake()
    {
        // GetComponents searches only this GameObject, not its children.
        if (uiTweeners == null || uiTweeners.Length == 0)
        {
            uiTweeners = GetComponents<UITweener>();
        }
        mUiTweenerFromVector3 = new Dictionary<UITweener, Vector3>();
        mUiTweenerToVector3 = new Dictionary<UITweener, Vector3>();

        foreach (UITweener ui in uiTweeners)
        {
            // Only these four tween types are recorded. Play checks the same types in the same
            // order, so any other UITweener is never looked up and simply restarts with its
            // current values.
            if (ui is TweenPosition)
            {
                mUiTweenerFromVector3.Add(ui, ((TweenPosition)ui).from);
                mUiTweenerToVector3.Add(ui, ((TweenPosition)ui).to);
            }
            else if (ui is TweenScale)
            {
                mUiTweenerFromVector3.Add(ui, ((TweenScale)ui).from);
                mUiTweenerToVector3.Add(ui, ((TweenScale)ui).to);
            }
            else if (ui is TweenRotation)
            {
                mUiTweenerFromVector3.Add(ui, ((TweenRotation)ui).from);
                mUiTweenerToVector3.Add(ui, ((TweenRotation)ui).to);
            }
            else if (ui is TweenAlpha)
            {
                // Alpha is a single float, so it is stored in the x component of a Vector3, and
                // Play reads it back from .x.
                mUiTweenerFromVector3.Add(ui, new Vector3(((TweenAlpha)ui).from, 0, 0));
                mUiTweenerToVector3.Add(ui, new Vector3(((TweenAlpha)ui).to, 0, 0));
            }
            // ignoreTimeScale lets the tweens run even when Time.timeScale is 0. Disabling the
            // tweener stops it from playing until Play enables its group.
            ui.ignoreTimeScale = true;
            ui.enabled = false;
        }
    }

    public void OnEnable()
    {
        // Unity calls Awake before the first OnEnable, so the tweener array and both dictionaries
        // already exist here.
        Play(0);
    }

    public void PlayOpenTweens()
    {
    }

    public void PlayCloseTweens()
    {
        Play(1);
    }

    /// <summary>
    /// Returns true as soon as any tweener belongs to group 1, and false when none does or the
    /// array is empty.
    /// </summary>
    public bool HasCloseTweens()
    {
        foreach (UITweener ui in uiTweeners)
        {
            if (ui.tweenGroup == 1) return true;
        }
        return false;
    }

    public void Play(int group = 0)
    {
        foreach (UITweener ui in uiTweeners)
        {
            if (ui.tweenGroup == group)
            {
                if (ui is TweenPosition)
                {
                    ((TweenPosition)ui).from = mUiTweenerFromVector3[ui];
                    ((TweenPosition)ui).to = mUiTweenerToVector3[ui];
                }
                else if (ui is TweenScale)
                {
                    ((TweenScale)ui).from = mUiTweenerFromVector3[ui];
                    ((TweenScale)ui).to = mUiTweenerToVector3[ui];
                }
                else if (ui is TweenRotation)
                {
                    ((TweenRotation)ui).from = mUiTweenerFromVector3[ui];
                    ((TweenRotation)ui).to = mUiTweenerToVector3[ui];
                }
                else if (ui is TweenAlpha)
                {
                    ((TweenAlpha)ui).from = mUiTweenerFromVector3[ui].x;
                    ((TweenAlpha)ui).to = mUiTweenerToVector3[ui].x;
                }
                // Enabling and then ResetToBeginning restarts the tween from its from value, even
                // if it was already running or had finished.
                ui.enabled = true;
                ui.ResetToBeginning();
            }
            else
            {
                // Playing one group stops every other group where it is. For example, Play(1)
                // halts a group 0 tween midway without resetting it.
                ui.enabled = false;
            }
        }
    }

    /// <summary>
    /// A press plays group 2 and a release plays group 3, and each call disables every other group,
    /// including group 0.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            Play(2);
        }
        else
        {
            Play(3);
        }
    }

    /// <summary>
    /// Only disables the tweeners, so each one stays at its current value until the next Play
    /// resets it.
    /// </summary>
    public void StopAllTween()
    {
        foreach (UITweener ui in uiTweeners)
        {
            ui.enabled = false;
        }
    }
}
