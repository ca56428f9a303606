/*
 * Weapon-inheritance warning. ShowInheritWarn stores an optional callback, then fills the root's
 * named children: the inheriting weapon in slot 0, the base weapon in slot 1, and a tip naming the
 * inheriting weapon. OnOkClick closes through the base handler, then invokes the callback.
 */
using UnityEngine;

public class DialogInherit : DialogBean {
    System.Action OnOkCallback;
    public DialogInherit () {
    }

    public void ShowInheritWarn (int baseWeaponId, int inheritWeaponId, System.Action _OnOkCallback=null) {
        OnOkCallback = _OnOkCallback;
        WeaponData baseWeaponData = DataManager.GetBaseWeaponData (baseWeaponId);
        WeaponData inheritWeaponData = DataManager.GetBaseWeaponData (inheritWeaponId);
        // Children are matched by exact name; any other child is left as the prefab set it.
        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("WeaponItem1")) {
                go.GetComponent<WeaponItemScript_PanelHero>().Init(inheritWeaponData,0,null);
            } else if(go.name.Equals ("WeaponItem2")) {
                go.GetComponent<WeaponItemScript_PanelHero>().Init(baseWeaponData,1,null);
            } else if(go.name.Equals ("Text2")) {
                go.GetComponent<UILabel>().text = string.Format (GlobalText.InheritWarn_weaponTip, inheritWeaponData.Name);
            }
        }
    }

    public override void OnOkClick () {
        // The base close runs first, so the callback runs with this dialog already hidden and its
        // count decremented.
        base.OnOkClick ();
        if(OnOkCallback!=null) {
            OnOkCallback ();
        }
    }
}
