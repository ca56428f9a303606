/*
 * An exit panel that initializes the DailyAwardsUI among its children each time it is enabled, and
 * hands quitting to CallJavaManager.
 */
using UnityEngine;

/// <summary>
/// 脚本说明：
/// 退出界面
/// </summary>
public class ExitUIControler : BaseWin {

    public override void Init()
    {
        base.Init();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Throws if no DailyAwardsUI exists under this panel.
        base.GetComponentInChildren<DailyAwardsUI>().Init();
    }

    public void Exit()
    {
        CallJavaManager.Instance.Exit();
    }
}
