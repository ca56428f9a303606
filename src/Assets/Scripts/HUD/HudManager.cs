/*
 * Manages the game's window prefabs: each is loaded from Resources the first time it opens, cached
 * in AllHuds, and moved between an active ShowHudRoot and an inactive HideHudRoot. OpenHud may
 * close the windows the new one replaces and picks where the new window returns to. Show then
 * gives the new window a depth and puts it on top of the open list. CloseHud closes a window and
 * reopens its LastHud, using replacedLastHuds to restore that window's own return target. Both
 * directions broadcast OPEN_HUD or CLOSE_HUD, so listeners learn of every open and close made
 * through these paths.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

/// <summary>
/// Hud窗口管理：窗口是预制 Resources/Hud/{HudType}，根节点挂 HudBase 和界面脚本（BaseWin），
/// 打开时创建在 UI Root（场景中名为 "UI Root" 的物体，没有则在场景根上）下的 ShowHudRoot 中；关闭时按 HudDestroyType 销毁，或移到（不激活的）HideHudRoot 中隐藏
/// </summary>
public class HudManager : MonoBehaviour
{
    private static HudManager m_pIns;
    public static HudManager Instance
    {
        get
        {
            // Lazily builds a holder object under "UI Root" when none exists. AddComponent runs
            // Awake at once, so the show and hide roots exist before the instance is returned.
            if (m_pIns == null)
            {
                GameObject uiRoot = GameObject.Find("UI Root");
                GameObject obj = new GameObject("HudManager");
                if (uiRoot != null)
                {
                    obj.transform.SetParent(uiRoot.transform, false);
                }
                m_pIns = obj.AddComponent<HudManager>();
            }
            return m_pIns;
        }
    }

    /// <summary>打开的窗口的父节点</summary>
    public GameObject ShowHudRoot;
    /// <summary>隐藏的窗口的父节点（不激活）</summary>
    public GameObject HideHudRoot;
    /// <summary>已创建的窗口（打开的和隐藏的）</summary>
    public Dictionary<HudType, HudBase> AllHuds = new Dictionary<HudType, HudBase>();
    /// <summary>打开的窗口，按打开顺序</summary>
    public List<HudBase> _curOpenHuds = new List<HudBase>();
    /// <summary>被顶替而关闭的界面回到的窗口：顶替它的窗口关闭后回到它时，它再回到这里</summary>
    Dictionary<HudType, HudType> replacedLastHuds = new Dictionary<HudType, HudType>();

    void Awake()
    {
        // Assigning here also covers a HudManager placed in a scene, which never goes through the
        // Instance getter.
        m_pIns = this;
        ShowHudRoot = new GameObject("ShowHudRoot");
        ShowHudRoot.transform.SetParent(transform, false);
        HideHudRoot = new GameObject("HideHudRoot");
        HideHudRoot.transform.SetParent(transform, false);
        // Deactivating this root makes every window parented under it inactive, which is how
        // Hide-type windows are hidden without being destroyed.
        HideHudRoot.SetActive(false);
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="hudType">窗口类型</param>
    /// <param name="closeOthers">关闭其他打开的界面和对话框（Default 层级的除外）</param>
    /// <param name="lastHud">关闭这个窗口后回到的窗口</param>
    /// <param name="playSound">播放窗口的打开音效（点击打开时）</param>
    public HudBase OpenHud(HudType hudType, bool closeOthers = false, HudType lastHud = HudType.None, bool playSound = false)
    {
        // A cached window, whether open or hidden, is reused. Only a missing one loads its prefab,
        // and a missing prefab aborts the open with null.
        HudBase hud = GetHud(hudType);
        GameObject prefab = null;
        if (hud == null)
        {
            prefab = Resources.Load<GameObject>("Hud/" + hudType.ToString());
            if (prefab == null)
            {
                Debug.LogError("Hud prefab not found: Hud/" + hudType.ToString());
                return null;
            }
        }
        // The level type comes from the live instance or from the prefab's HudBase, so the
        // replacement rules below can run before anything is instantiated.
        HudLevelType levelType = hud != null ? hud.LevelType : prefab.GetComponent<HudBase>().LevelType;

        //UI层级同一时刻只能存在一个
        foreach (HudBase other in _curOpenHuds.ToArray())
        {
            // ToArray iterates over a copy because Close removes entries from _curOpenHuds. A
            // reopen of the same type never closes itself.
            if (other == null || other.HudType == hudType)
                continue;
            // Closes a window when closeOthers is set and the window's level is UI or above, or
            // when a UI window meets another UI window. Windows below UI stay open.
            if ((closeOthers && other.LevelType >= HudLevelType.UI) || (levelType == HudLevelType.UI && other.LevelType == HudLevelType.UI))
            {
                //没指定返回的窗口时，顶替的界面回到哪里就回到哪里（它没有返回处时回到它）
                if (lastHud == HudType.None && levelType == HudLevelType.UI && other.LevelType == HudLevelType.UI)
                {
                    // Example: A is open with LastHud X, and B opens with no lastHud. Then back is
                    // X, so B later returns straight to X. If A had no LastHud, back would be A
                    // itself.
                    HudType back = other.LastHud != HudType.None ? other.LastHud : other.HudType;
                    if (back != hudType)
                        lastHud = back;
                }
                // This only holds when the replaced window is the return target. Its own LastHud
                // is remembered so that returning to it later restores its back link.
                if (other.HudType == lastHud)
                    replacedLastHuds[other.HudType] = other.LastHud;
                Close(other);
            }
        }

        // Both branches call Show before reparenting under the active root. On a first open,
        // BaseWin.Init runs after the window's OnEnable.
        if (hud == null)
        {
            //先在（不激活的）HideHudRoot 下创建、登记为打开，再移到 ShowHudRoot 激活：OnEnable 里打开的界面能顶替它
            GameObject go = Instantiate(prefab, HideHudRoot.transform);
            go.name = hudType.ToString();
            hud = go.GetComponent<HudBase>();
            hud.HudType = hudType;
            hud.BaseWin = go.GetComponent<BaseWin>();
            hud.BaseWin._hudBase = hud;
            // hcd can be null if the table has no row for this type. The open sound below checks
            // for that.
            hud.hcd = DataManager.HudCsvDatas.GetObject(hudType.ToString());
            AllHuds[hudType] = hud;
            Show(hud, lastHud);
            go.transform.SetParent(ShowHudRoot.transform, false);
            hud.BaseWin.Init();
        }
        else
        {
            //隐藏的窗口移回 ShowHudRoot（重新激活，OnEnable）
            Show(hud, lastHud);
            // A hidden window is already registered, so only its order and depth are refreshed
            // before reactivation.
            hud.transform.SetParent(ShowHudRoot.transform, false);
        }

        if (playSound && hud.hcd != null)
        {
            AudioManager.PlaySound(hud.hcd.OpenSound);
        }
        BroadcastMsg.Instance.Broadcast<HudType>(MSG_HUD.OPEN_HUD.ToString(), hudType);
        return hud;
    }

    //放到打开列表的最上层
    void Show(HudBase hud, HudType lastHud)
    {
        // A None lastHud keeps the window's previous LastHud, so a reopened window still returns
        // where it did before.
        if (lastHud != HudType.None)
        {
            hud.LastHud = lastHud;
        }
        _curOpenHuds.Remove(hud);
        // Depth is the level type's enum value times 100 plus the number of windows already open.
        // For example, with an enum value of 1 and two windows open, Level is 102, above anything
        // opened earlier at that level.
        hud.Level = (int)hud.LevelType * 100 + _curOpenHuds.Count;
        _curOpenHuds.Add(hud);
    }

    /// <summary>
    /// 关闭窗口，之后打开它的上一个窗口（lastHud）
    /// </summary>
    /// <param name="ignoreLastHud">不回到上一个窗口</param>
    public void CloseHud(HudType hudType, bool ignoreLastHud = false)
    {
        // Only open windows can be closed here. Asking for a hidden or unknown type does nothing.
        HudBase hud = GetOpenHud(hudType);
        if (hud == null)
            return;

        Close(hud);
        // The previous window is reopened only if it is not already open. OpenHud is given the
        // return target recorded when that window was replaced, or None when nothing was recorded,
        // since TryGetValue leaves back at its default.
        if (!ignoreLastHud && hud.LastHud != HudType.None && GetOpenHud(hud.LastHud) == null)
        {
            HudType back;
            replacedLastHuds.TryGetValue(hud.LastHud, out back);
            OpenHud(hud.LastHud, false, back);
        }
    }

    void Close(HudBase hud)
    {
        // LastHud is left as it is, so a Hide-type window reopened without a lastHud keeps its old
        // return target.
        _curOpenHuds.Remove(hud);
        if (hud.DestroyType == HudDestroyType.Hide)
        {
            hud.transform.SetParent(HideHudRoot.transform, false);
        }
        else
        {
            AllHuds.Remove(hud.HudType);
            // The entry is removed before Destroy, so GetHud will load a fresh prefab next time.
            Destroy(hud.gameObject);
        }
        BroadcastMsg.Instance.Broadcast<HudType>(MSG_HUD.CLOSE_HUD.ToString(), hud.HudType);
    }

    /// <summary>已创建的窗口（打开或隐藏），没有则为 null</summary>
    public HudBase GetHud(HudType hudType)
    {
        HudBase hud;
        // The null check uses Unity's overloaded comparison, so an entry whose object was
        // destroyed elsewhere counts as absent.
        if (AllHuds.TryGetValue(hudType, out hud) && hud != null)
            return hud;
        return null;
    }

    /// <summary>打开着的窗口，没有则为 null</summary>
    public HudBase GetOpenHud(HudType hudType)
    {
        // Returns the first match in opening order. Null entries are skipped.
        foreach (HudBase hud in _curOpenHuds)
        {
            if (hud != null && hud.HudType == hudType)
                return hud;
        }
        return null;
    }

    /// <summary>物体所在的窗口</summary>
    public HudBase GetCurrHud(GameObject go)
    {
        // Searches the object itself and then its ancestors for the HudBase at a window's root.
        return go.GetComponentInParent<HudBase>();
    }

    /// <summary>
    /// 最上层的打开窗口
    /// </summary>
    /// <param name="includeDefault">是否包括 Default 层级的窗口（如新手指引）；false 时只找界面和对话框</param>
    public HudBase GetTopLayerHud(bool includeDefault)
    {
        HudBase top = null;
        foreach (HudBase hud in _curOpenHuds)
        {
            // Null entries are skipped, and so are levels below UI unless they are requested.
            if (hud == null || (!includeDefault && hud.LevelType < HudLevelType.UI))
                continue;
            // With >=, a later entry in the open list wins a tie in Level.
            if (top == null || hud.Level >= top.Level)
                top = hud;
        }
        return top;
    }
}
