/*
 * Drives a named SimInput axis from a held UI button. A press writes value, each Update rewrites
 * it while held, and release or disabling writes 0. Subclasses set value, as DaoButton sets 1.
 */
using UnityEngine;

/// <summary>
/// 按住时把 SimInput 的一个轴设为 value，松开时归零
/// </summary>
public class InputAxisButton : MonoBehaviour
{
    public string axisName = "Fire";
    public float value;
    protected bool pressed;

    public virtual void OnEnable()
    {
        // Clears state left from before the object was disabled, so a reused button starts
        // released.
        pressed = false;
    }

    public virtual void OnDisable()
    {
        // Releasing on disable keeps the axis from staying stuck at value when the button vanishes
        // while held.
        if (pressed)
            Release();
    }

    /// <summary>
    /// Called by the UI event system with true on touch down and false on release.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
            Press();
        else
            Release();
    }

    public virtual void Press()
    {
        pressed = true;
        SimInput.SetAxis(axisName, value);
    }

    public virtual void Release()
    {
        pressed = false;
        SimInput.SetAxis(axisName, 0);
    }

    //按住不放时保持轴的值（界面每帧会清掉一次性的输入）
    public virtual void Update()
    {
        if (pressed)
            SimInput.SetAxis(axisName, value);
    }
}
