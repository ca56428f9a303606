/*
 * ResetSprite walks every child SpriteRenderer, inactive ones included, and sets each to opaque
 * white.
 */
using UnityEngine;

/// <summary>
/// 死亡时身体淡出；ResetSprite 恢复
/// </summary>
public class DieAnimEffect : MonoBehaviour
{
    public void ResetSprite()
    {
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
            sprite.color = Color.white;
    }
}
