// Replaces NGUI's UIWidget: a drawn UI element's colour, alpha, depth and width, kept and reported
// (nothing is drawn here).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [HideInInspector] [SerializeField] protected Color mColor = Color.white;
    [HideInInspector] [SerializeField] protected int mDepth = 0;
    [HideInInspector] [SerializeField] protected int mWidth = 100;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>
    /// Any width is kept; NGUI clamps to minWidth.
    /// </summary>
    public int width { get { return mWidth; } set { mWidth = value; } }
}
