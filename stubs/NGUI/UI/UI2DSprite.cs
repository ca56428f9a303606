// Replaces NGUI's UI2DSprite: a widget showing a Unity sprite, with its fill amount.
using UnityEngine;

public class UI2DSprite : UIWidget
{
    [HideInInspector] [SerializeField] Sprite mSprite;
    [HideInInspector] [SerializeField] protected float mFillAmount = 1f;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

    /// <summary>How much of the sprite is shown, 0 to 1.</summary>
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
