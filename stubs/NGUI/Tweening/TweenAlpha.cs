// Replaces NGUI's TweenAlpha: tweens the alpha of the object's widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Widgets only; NGUI also fades panels.
        if (mWidget == null) mWidget = GetComponent<UIWidget>();
        if (mWidget != null) mWidget.alpha = Mathf.Lerp(from, to, factor);
    }
}
