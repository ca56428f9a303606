// Pending declarations for the map group (issue 12): members of other groups' first-commit classes that
// the map/quest/endless files call, until those files land. Signatures with trivial bodies; the
// coordinator drops each one when the real type lands.
using System;
using System.Collections.Generic;
using UnityEngine;

// start (issue 7)
public class ServerBaseWin : BaseWin
{
    public virtual bool InitUserData() { return UserAccount.Instance.IsRegisted; }
    public override void OnEnable() { base.OnEnable(); InitUserData(); }
    public virtual void RegistSuccess() { }
}
public class DialogUIControl : BaseWin
{
    public Transform ShowConnectFail(string Tip1, Action _OnOkCallback = null) { return null; }
    public Transform ShowTipDialog(string Title, string Tip1, string ok, string close, Action _OnOkCallback = null, Action _OnCloseCallback = null) { return null; }
    public Transform ShowGuiZe(string showname) { return null; }
}
// shop (issue 10)
public class ShopBoxItem : MonoBehaviour { public virtual void InitData(ShopData shopData, Action buyCallback = null, Action closeCallback = null) { } }
