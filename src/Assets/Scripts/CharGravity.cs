/*
 * Simulates a vertical hop. Launch sets an upward speed, and each Update subtracts gravity, clamps
 * the height at zero and moves the Character's bodyRoot locally. For example, speed 10 rises for
 * 0.5 s to 2.5 units and lands after about 1 s.
 */
using UnityEngine;

/// <summary>
/// 被挑飞的角色：身体在空中落回地面；pauseTime 内停在空中（被连续打中时）
/// </summary>
public class CharGravity : MonoBehaviour
{
    const float Gravity = 20f;

    public bool _firstTouchPlane = true;
    public float pauseTime;
    float _height;
    float _speed;

    /// <summary>向上挑飞</summary>
    public void Launch(float speed)
    {
        _firstTouchPlane = false;
        _speed = speed;
    }

    void Update()
    {
        if (_firstTouchPlane)
            return;
        // pauseTime counts down only while airborne, freezing both height and speed until it runs
        // out.
        if (pauseTime > 0)
        {
            pauseTime -= Time.deltaTime;
            return;
        }
        _speed -= Gravity * Time.deltaTime;
        _height = Mathf.Max(0, _height + _speed * Time.deltaTime);
        if (_height <= 0)
            _firstTouchPlane = true;
        Character c = GetComponent<Character>();
        if (c != null && c.bodyRoot != null)
            c.bodyRoot.localPosition = new Vector3(0, _height, 0);
    }
}
