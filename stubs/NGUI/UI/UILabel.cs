// Replaces NGUI's UILabel: a text widget that keeps and reports its text and gradient colours.
using UnityEngine;

public class UILabel : UIWidget
{
    [HideInInspector] [SerializeField] protected string mText = "";
    [HideInInspector] [SerializeField] protected Color mGradientTop = Color.white;
    [HideInInspector] [SerializeField] protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>The label's text; null is kept as "".</summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }

    public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }

    public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
}
