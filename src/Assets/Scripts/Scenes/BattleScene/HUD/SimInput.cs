/*
 * Shared axis values live in a static dictionary keyed by name. Writers overwrite them, and
 * readers get 0 for a name that was never set.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗的虚拟输入：摇杆（Horizontal、Vertical）、开火（Fire：负数为第几把枪，正数为刀）、翻滚（Roll）。
/// 按钮和摇杆写入，战斗界面每帧读取
/// </summary>
public static class SimInput
{
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string name)
    {
        float value;
        // An axis that was never set reads as 0.
        return axes.TryGetValue(name, out value) ? value : 0f;
    }

    public static void SetAxis(string name, float value)
    {
        axes[name] = value;
    }
}
