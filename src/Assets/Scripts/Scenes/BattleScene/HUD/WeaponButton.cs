/*
 * Drives a battle HUD weapon button: a broadcast carrying a slot index makes RefreshUI load that
 * hero weapon, build its pooled icon and bonus label, and reset the break highlight. Press scales
 * the button down and forwards input to the base class. When canBreak is set, Press also fires and
 * switches the hero to the Breaking state. Update counts down the break window, and refills the
 * slot's ammo to capacity after ten seconds of ammo below capacity following a press. The button
 * does nothing while no weapon is loaded.
 */
using UnityEngine;

public class WeaponButton : InputAxisButton
{
    public Transform weaponRoot;
    public Transform attributeRoot;
    public GameObject fullAmmoAnim;

    public bool canBreak = false;
    public bool bossArmorTip = false;
	public Transform scaleRoot;
	public Transform canBreakLight;
    /// <summary>
    /// Seconds left in the break window; Update clears canBreak when it reaches zero.
    /// </summary>
    public float canBreakCoolDown = 0;
    /// <summary>
    /// Press shrinks scaleRoot to this factor, and Release restores it to one.
    /// </summary>
    private float scaleCorrection = 0.85f;

    public WeaponData wd = null;
    
    /// <summary>
    /// Display value fetched from WeaponControler whenever a new weapon is loaded.
    /// </summary>
    public int Fighting = 0;
	public UILabel jiabei;
    public int Index = 0;
    /// <summary>
    /// Seconds left until auto-refill. Zero means idle, and each press restarts it at
    /// mFullAmmoTime.
    /// </summary>
    private float mFullAmmoTimeTemp = 0;
    private float mFullAmmoTime = 10;

    public bool lockFlag = false;
    public GameObject lockMask = null;


    public override void OnEnable()
    {
        bossArmorTip = false;
        mFullAmmoTimeTemp = 0;
        fullAmmoAnim.SetActive(false);
        base.OnEnable();
        // RefreshUI receives the broadcast slot index and acts only when it equals Index.
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), RefreshUI);
    }

    public override void OnDisable ()
	{
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), RefreshUI);
	}

    public override void Press()
    {
        // A locked button ignores presses completely, with no scale feedback.
        if (lockFlag)
        {
            return;
        }
        scaleRoot.localScale = Vector3.one * scaleCorrection;
		// With no weapon the button still shrinks for feedback, but no input reaches the base
		// class.
		if (wd == null)
			return;
        mFullAmmoTimeTemp = mFullAmmoTime;
		base.Press();

        if (canBreak)
        {
            BattleScene.Instance.GetHero().HandleFireButton(base.value,Vector3.zero);
            canBreak = false;
            canBreakCoolDown = 0;
            // An empty name clears the lit child, and bossArmorTip then re-lights child "3".
            canBreakLight.SetChildActive(string.Empty);
            BattleScene.Instance.GetHero().ChangeState(HeroState.Breaking);
            if (bossArmorTip)
            {
                canBreakLight.SetChildActive("3");
            }
        }
    }

    public void SetLock(bool lockFlag)
    {
        // Without a mask the lock request is ignored, so lockFlag stays as it was.
        if (lockMask == null)
        {
            return;
        }
        this.lockFlag = lockFlag;
        lockMask.SetActive(lockFlag);
    }

    // Update is called once per frame
    public override void Update ()
	{
        base.Update();
		if (wd == null) return;

        if (canBreakCoolDown > 0)
        {
            canBreakCoolDown -= Time.deltaTime;
            if (canBreakCoolDown <= 0)
            {
                canBreak = false;
                canBreakCoolDown = 0;
                canBreakLight.SetChildActive(string.Empty);
                if (bossArmorTip)
                {
                    canBreakLight.SetChildActive("3");
                }
            }
        }

        // The refill countdown only ticks while ammo is below capacity, so a full clip pauses it
        // without resetting it. The slot is the absolute button value, so a value of -1 reads
        // weapons[1].
        if (mFullAmmoTimeTemp > 0)
        {
            if ((BattleScene.Instance.hero as Hero).weapons[(int)Mathf.Abs(value)].Ammo < wd.AmmoCapacity)
            {
                mFullAmmoTimeTemp -= Time.deltaTime;
                if (mFullAmmoTimeTemp <= 0)
                {
                    (BattleScene.Instance.hero as Hero).weapons[(int)Mathf.Abs(value)].Ammo = wd.AmmoCapacity;
                    mFullAmmoTimeTemp = mFullAmmoTime;
					BattleUIController.Instance.RefreshAmmotext();
                    fullAmmoAnim.SetActive(false);
                    // Turning the animation off and then on restarts it even if it was still
                    // playing.
                    fullAmmoAnim.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The scale is reset before the null check so a button pressed while empty never stays shrunk.
    /// </summary>
    public override void Release()
    {
        scaleRoot.localScale = Vector3.one;
        if (wd == null)
            return;
        base.Release();
    }

    public void RefreshUI(int _index)
    {
        // The button is activated for every broadcast, including ones for other slots.
        gameObject.SetActive(true);//切换界面时执行
        if (_index != Index)
        {
            return;
        }
        WeaponData _wd = (BattleScene.Instance.hero as Hero).GetWeaponData(Index);

        if (_wd == null)//没有武器时
        {
            transform.SetChildActive("Empty");
            weaponRoot.DestroyAllChild();
            wd = null;

            canBreak = false;
            canBreakCoolDown = 0;
            canBreakLight.SetChildActive(string.Empty);
            return;
        }

		switch (Util.GetOriginalID(_wd.Id))
		{
            case 29:
            case 48:
            case 57:
                if (BattleScene.Instance.levelData.Type == 4)
                {
                    BattleUIController.Instance.weaponjiaBei.gameObject.SetActive(true);
                    jiabei.gameObject.SetActive(true);
                }

                // Integer division gives +10% per full 50 kills, so a KillNumber of 120 gives
                // 120/50 = 2 and the text "+20%".
                jiabei.text = "+" + ((BattleUIController.Instance.weaponjiaBei.KillNumber/50) * 10) + "%";
                break;
            default:
                jiabei.text = string.Empty;
                break;
        }

        // The bonus label above refreshes on every broadcast, but the icon is rebuilt only when
        // the weapon Id changes.
        if (wd != null && _wd.Id == wd.Id)
            return;

        transform.SetChildActive("AttackButton");

        wd = _wd;

        weaponRoot.DestroyAllChild();
        Fighting = WeaponControler.Instance.GetCurDisplayFinalOveall(wd.Id);
        Transform _weaponTransform = PoolManager.Instance.BorrowResource(wd.IconPrefab).transform;
        weaponRoot.AttachChild(_weaponTransform);

        attributeRoot.SetChildActive(_wd.AttackType.ToString());

        // The local transform is reset after attaching so that a reused pooled icon sits centred
        // at unit scale.
        _weaponTransform.localPosition = Vector3.zero;
        _weaponTransform.localScale = Vector3.one;
        _weaponTransform.GetComponent<Weapon>().updateUI(wd);


        canBreak = false;
        canBreakCoolDown = 0;
        canBreakLight.SetChildActive(string.Empty);
    }
}
