using UnityEngine;

/// <summary>
/// Hud窗口（旧名），OpenHud 返回的窗口都可以当作 HUD 使用
/// </summary>
public class HUD : MonoBehaviour
{
    /// <summary>窗口上的界面脚本，打开时由 HudManager 设置</summary>
    public BaseWin BaseWin { get; set; }
}

/// <summary>
/// 挂在每个Hud预制（Resources/Hud/HudType）根节点上：窗口类型、层级、关闭方式
/// </summary>
public class HudBase : HUD
{
    public HudType HudType;
    /// <summary>层级关系：UI 同一时刻只能打开一个，DialogUI 是界面上的小窗口，Default 不受其他窗口影响（如新手指引）</summary>
    public HudLevelType LevelType = HudLevelType.UI;
    /// <summary>关闭时 销毁 或 隐藏（隐藏后再打开不重新创建）</summary>
    public HudDestroyType DestroyType = HudDestroyType.Destroy;
    /// <summary>窗口深度，越大越在上层；对话框会把它提到 600 以上</summary>
    public int Level;
    /// <summary>关闭后回到的窗口</summary>
    [System.NonSerialized]
    public HudType LastHud;
    /// <summary>该窗口在 HudCsvData 表中的配置</summary>
    [System.NonSerialized]
    public HudCsvData hcd;
}
