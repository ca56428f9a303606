/*
 * Base for window scripts. Listener hooks follow the component's enable state, so they run on
 * every show and hide, and HudBase is found once and cached.
 */
using UnityEngine;

/// <summary>
/// 所有界面脚本的基类，挂在Hud预制的根节点上（与 HudBase 一起）
/// 打开：OnEnable（AddListener），新建时再 Init；关闭：OnDisable（RemoveListener）
/// </summary>
public class BaseWin : MonoBehaviour
{
    protected internal HudBase _hudBase;

    /// <summary>本界面所在的Hud窗口</summary>
    public HudBase HudBase
    {
        get
        {
            if (_hudBase == null)
            {
                _hudBase = GetComponent<HudBase>();
            }
            return _hudBase;
        }
    }

    /// <summary>窗口创建后由 HudManager 调用一次</summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Overrides must call base, or listeners stop being added when the window shows.
    /// </summary>
    public virtual void OnEnable()
    {
        AddListener();
    }

    /// <summary>
    /// Overrides must call base, or listeners stay attached while the window is hidden.
    /// </summary>
    public virtual void OnDisable()
    {
        RemoveListener();
    }

    /// <summary>添加消息监听，窗口显示时调用</summary>
    public virtual void AddListener()
    {
    }

    /// <summary>移除消息监听，窗口隐藏时调用</summary>
    public virtual void RemoveListener()
    {
    }

    /// <summary>关闭自己（播放关闭音效，回到上一个窗口）</summary>
    public virtual void CloseOwn()
    {
        // Without hcd no sound plays; an empty CloseSound is silent too, since AudioManager skips
        // empty paths.
        if (HudBase.hcd != null)
        {
            AudioManager.PlaySound(HudBase.hcd.CloseSound);
        }
        // Closing goes through HudManager by this window's HudType rather than by deactivating the
        // object here.
        HudManager.Instance.CloseHud(HudBase.HudType);
    }
}
