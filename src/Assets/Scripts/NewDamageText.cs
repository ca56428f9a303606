/*
 * Each pooled number is reset by Init with its position, text and color. Update then moves it
 * upward every frame and, after LifeTime, returns it to its pool, or destroys it when it has no
 * pool.
 */
using UnityEngine;

/// <summary>
/// 伤害数字：在头顶出现，向上飘 0.8 秒后回收
/// </summary>
public class NewDamageText : MonoBehaviour
{
    public enum TextColor
    {
        W, //普通
        Y, //克制
        R, //英雄受伤
    }

    /// <summary>
    /// Indexed by the TextColor value, so the array order must match the enum order W, Y, R.
    /// </summary>
    static readonly Color[] Colors = new Color[] { Color.white, Color.yellow, Color.red };
    const float LifeTime = 0.8f;
    const float Rise = 0.8f;

    public UILabel label;
    GameObjectPool _pool;
    float _time;

    public void Init(GameObjectPool pool, int damage, Vector3 pos, TextColor color)
    {
        _pool = pool;
        _time = 0;
        transform.position = pos;
        label.text = damage.ToString();
        label.color = Colors[(int)color];
    }

    void Update()
    {
        _time += Time.deltaTime;
        // Speed is Rise / LifeTime, which is 1 unit per second here. Over 0.8 seconds the text
        // climbs about 0.8 units.
        transform.position = transform.position + Vector3.up * Rise / LifeTime * Time.deltaTime;
        if (_time >= LifeTime)
        {
            if (_pool != null)
                _pool.Return(gameObject);
            else
                Destroy(gameObject);
        }
    }
}
