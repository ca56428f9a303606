/*
 * Result dialog for getting or star-upgrading a weapon or a hero. Show clears the attach root and
 * borrows the item's icon from PoolManager. It then lights the current and maximum star rows, sets
 * name and overall rating, and picks the Get or Star title. With autoClose, Update counts
 * showTimeLeft down by RealTime.deltaTime and closes when it runs out. OnCloseClick runs the
 * stored callback before the base close.
 */
using UnityEngine;
using System;

public class DialogStarSuccess : DialogBean {
    public Transform attachRoot;
    public Transform stars;
    public Transform starsBg;
    public UILabel fighting;
    public UILabel uiname;
    public Transform AttributeRestraint;

    /// <summary>
    /// Seconds before an auto-close; copied into mShowTimeLeftTemp on every Show.
    /// </summary>
    float showTimeLeft = 1.5f;
    float mShowTimeLeftTemp;
    Action closeCallback;
    bool mAutoClose;

    /// <summary>
    /// True while the countdown runs; once it turns false, the next Update closes the dialog.
    /// </summary>
    bool isShowing;
    public DialogStarSuccess () {
    }

    public void Show (bool isWeapon, bool get, int id, bool autoClose=true, Action _CloseCallback=null, HeroData heroData=null) {
        closeCallback = _CloseCallback;
        this.mAutoClose = autoClose;
        // Removes icons from an earlier Show, because this dialog is reused between calls.
        attachRoot.DestroyAllChild ();
        if(isWeapon) {
            WeaponData weaponData = DataManager.Weapons.GetObject (id);

            // The current max star id is mapped through GetWeaponHeroLevelID before lighting
            // stars. The background row shows the maximum star count for the id.
            int currMaxStar = Util.GetCurMaxStarID (true, id);
            currMaxStar = Util.GetWeaponHeroLevelID (currMaxStar);
            stars.SetChildActiveForStar (currMaxStar);
            starsBg.SetChildActiveForStar (Util.GetMaxStar (true, id));

            Transform go = PoolManager.Instance.BorrowResource (weaponData.IconPrefab).transform;
            attachRoot.AttachChild (go);
            go.localPosition = Vector3.zero;
            go.localScale = Vector3.one;

            go.GetComponent<Weapon_Hero> ().heroData = heroData;
            go.GetComponent<Weapon> ().updateUI (weaponData, null);
            // Each icon sprite's depth is raised by 3 so it sits above lower-depth sprites of the
            // dialog.
            foreach (UI2DSprite ui2Ds in go.GetComponentsInChildren<UI2DSprite>()) {
                ui2Ds.depth += 3;
            }
            AttributeRestraint.SetChildActive (weaponData.AttackType.ToString ());
            
            uiname.text = weaponData.Name;
            // With a hero, the rating also uses that hero's entry in GoldWeaponSkinEquip, indexed
            // by hero id; without one the single-argument overload is used.
            if(heroData!=null) {
                fighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall (weaponData.Id, true, GameRunningData.Instance.GoldWeaponSkinEquip[heroData.Id]).ToString ();
            } else {
                fighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall (weaponData.Id).ToString ();
            }
            
        } else {
            HeroData heroData1 = DataManager.GetBaseHeroData (id);
            int currMaxStar = Util.GetCurMaxStarID (false, id);
            currMaxStar = Util.GetWeaponHeroLevelID (currMaxStar);
            stars.SetChildActiveForStar (currMaxStar);
            starsBg.SetChildActiveForStar (Util.GetMaxStar (false, id));
            Transform go = PoolManager.Instance.BorrowResource (DataManager.GetBaseHeroData (id).PrefabShopIconPath).transform;
            attachRoot.AttachChild (go);


            // The hero branch raises depths by 4 and scans every sprite under attachRoot, not only
            // the new icon.
            foreach (UI2DSprite ui2Ds in attachRoot.GetComponentsInChildren<UI2DSprite>()) {
                ui2Ds.depth += 4;
            }
            uiname.text = heroData1.Name;
            fighting.text = HeroControler.Instance.GetCurFinalOverall (heroData1).ToString ();
        }

        isShowing = true;
        // The countdown restarts from showTimeLeft on each Show, even when autoClose is false.
        mShowTimeLeftTemp = showTimeLeft;
        // The Title child shows its Get sub-child for a new item, or its Star sub-child for an
        // upgrade.
        for(int i=0;i<root.childCount;i++) {
            GameObject go = root.GetChild (i).gameObject;
            if(go.name.Equals ("Title")) {
                if(get) {
                    go.transform.SetChildActive ("Get");
                } else {
                    go.transform.SetChildActive ("Star");
                }
            }
        }

    }

    /// <summary>
    /// With autoClose off this does nothing and the user must close. Otherwise, once the timer
    /// drops below 0 (after about 1.5 s), the following frame closes the dialog.
    /// </summary>
    void Update () {
        if (!mAutoClose) {
            return;
        }
        if (isShowing) {
            mShowTimeLeftTemp = mShowTimeLeftTemp - RealTime.deltaTime;

            if (mShowTimeLeftTemp < 0) {
                isShowing = false;
            }
        } else {
            // Closing hides the GameObject, so Update stops and this runs only once per Show.
            OnCloseClick ();
        }
    }

    /// <summary>
    /// The callback runs before the base close, while the dialog is still active and, in battle,
    /// time is still paused.
    /// </summary>
    public override void OnCloseClick () {
        if(closeCallback!=null) {
            closeCallback ();
        }
        base.OnCloseClick ();
    }
}
