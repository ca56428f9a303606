/*
 * Stores the parts it is handed and resets each one to white with the given alpha; alpha 0.5 makes
 * every part half transparent, and an empty list changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色身体的颜色：受伤闪色的部件初始为原色
/// </summary>
public class ColorScript : MonoBehaviour
{
    List<SpriteRenderer> _parts = new List<SpriteRenderer>();

    public void InitShader(List<SpriteRenderer> parts, float alpha)
    {
        _parts = parts;
        foreach (SpriteRenderer part in _parts)
            part.color = new Color(1, 1, 1, alpha);
    }
}
