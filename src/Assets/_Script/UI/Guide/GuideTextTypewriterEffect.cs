/*
 * Shows a guide label's text one character at a time using RealTime, so it runs while game time is
 * stopped. Nothing happens until Reset loads the text and finds the UILabel; Update then adds one
 * character per interval, and Finish shows the rest at once. Empty text leaves the label blank and
 * the effect inactive.
 */
using UnityEngine;

/// <summary>
/// 指引对话的打字效果：Reset 后逐字显示文字（按真实时间，指引会暂停游戏），Finish 立即显示全部
/// </summary>
public class GuideTextTypewriterEffect : MonoBehaviour
{
    //每秒显示的字数
    public int charsPerSecond = 20;

    private UILabel mLabel;
    private string mFullText = string.Empty;
    private int mOffset;
    private float mNextChar;
    private bool mActive;

    /// <summary>还在逐字显示</summary>
    public bool isActive { get { return mActive; } }

    public void Reset(string text)
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
        }
        mFullText = text;
        mOffset = 0;
        mNextChar = RealTime.time;
        mActive = !string.IsNullOrEmpty(text);
        mLabel.text = string.Empty;
    }

    public void Finish()
    {
        if (!mActive)
        {
            return;
        }
        mOffset = mFullText.Length;
        mLabel.text = mFullText;
        mActive = false;
    }

    void Update()
    {
        if (!mActive || mNextChar > RealTime.time)
        {
            return;
        }
        mOffset++;
        // At the default 20, each character waits 0.05 seconds, and at most one is added per
        // frame.
        mNextChar = RealTime.time + 1f / charsPerSecond;
        mLabel.text = mFullText.Substring(0, mOffset);
        if (mOffset >= mFullText.Length)
        {
            mActive = false;
        }
    }
}
