/*
 * Shows short popup notices for rewards, unlocks, power and level changes one at a time, and
 * queues any that arrive while another is on screen. ShowItem either dispatches by item type to a
 * Show* method or, while isShowing is set, appends a SlotData to showQueue. Update counts down the
 * current item's time. Once that time ends, Update feeds the oldest queued entry back through
 * ShowItem, or closes the dialog when the queue is empty. Every Show* method goes through Show,
 * which picks or pool-loads the named item under OtherTransform, sets the display time and marks
 * the dialog busy, then fills that item's children by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleDialog : BaseWin
{
	/// <summary>
	/// Set by Show and cleared by Update when the timer runs out; while it is true, ShowItem queues
	/// instead of displaying.
	/// </summary>
	private bool isShowing;
	/// <summary>
	/// Seconds left for the current item, counted down in Update.
	/// </summary>
	private float ShowTimeLeftTemp;

	public Transform bg;
	public GameObject Mask;
	public Transform OtherTransform;
	/// <summary>
	/// Pending items, oldest first; ShowItem keeps at most three entries.
	/// </summary>
	public List<SlotData> showQueue;

	private void Awake()
	{
		isShowing = false;
		ShowTimeLeftTemp = 0;
		showQueue = new List<SlotData>();
	}

	private void Update()
	{
		if (isShowing)
		{
			// Counts down the duration Show stored; once it drops below zero, the next Update can
			// take a queued item.
			ShowTimeLeftTemp -= RealTime.deltaTime;
			if (ShowTimeLeftTemp < 0)
			{
				isShowing = false;
			}
		}
		else
		{
			if (showQueue.Count != 0)
			{
				var data = showQueue[0];
				showQueue.Remove(data);
				// isShowing is false here, so ShowItem displays the entry at once rather than
				// queueing it again.
				ShowItem((Item_Type)data.Type, data.ExtraData, data.Amount);
			}
			else
			{
				// Nothing is showing and nothing is queued, so the dialog closes itself.
				CloseOwn();
			}
		}
	}

	/// <summary>
	/// Activates the child of OtherTransform named by other, borrowing it from the pool on first
	/// use, and returns it for the caller to fill in; bgName picks the background child and
	/// ShowTimeLeftTemp sets how long the item stays up (1 second by default).
	/// </summary>
	private Transform Show(string other, string bgName = "Simple", float ShowTimeLeftTemp = 1f)
	{
		// The mask is hidden only for the Fighting notice; the enter tween plays for every item
		// except Fighting and Upgrade.
		Mask.SetActive(!other.Equals("Fighting"));
		if (other.Equals("Fighting") || other.Equals("Upgrade"))
		{

		}
		else
		{
			GetComponent<PlayAllTweenerWhenEnable>().Play(3);
		}
		var otherTs = OtherTransform.SetChildActive(other);
		if (otherTs == null)
		{
			// No existing child has that name, so the item prefab is loaded from the pool and
			// parented here, which lets later calls find it by name.
			otherTs = PoolManager.Instance.BorrowResource("Hud/SimpleDialogItem/" + other).transform;
			OtherTransform.AttachChild(otherTs);
		}
		// The parameter shadows the field, so this. is needed to store the duration.
		this.ShowTimeLeftTemp = ShowTimeLeftTemp;
		isShowing = true;
		transform.localPosition = Vector3.zero;
		bg.SetChildActive(bgName);
		return otherTs;
	}

	private void ShowGold(int size)
	{
		var ts = Show("Gold");
		ts.GetComponent<UILabel>().text = "x" + size;
	}

	private void ShowGem(int size)
	{
		var ts = Show("Gem");
		ts.GetComponent<UILabel>().text = "x" + size;
	}
	
	private void ShowLottery(int size)
	{
		var ts = Show("Lottery");
		ts.GetComponent<UILabel>().text = "x" + size;
	}

	private void ShowEndlessGold(int size)
	{
		var ts = Show("EndLessGold");
		ts.GetComponent<UILabel>().text = "x" + size;
	}

	private void ShowCharacterFragment(int size, int FragmentID)
	{
		var ts = Show("CharacterFragment");
		ts.GetComponent<UILabel>().text = "x" + size;

		// Only the child named Root is rebuilt: its old icons are destroyed and the hero head for
		// the fragment's base ID is attached.
		for (int i = 0; i < ts.childCount; i++)
		{
			var tss = ts.GetChild(i);
			if (tss.name.Equals("Root"))
			{
				tss.DestroyAllChild();
				HeroData data = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(FragmentID));
				var heroTs = PoolManager.Instance.BorrowResource(data.PrefabHeadPath).transform;
				tss.AttachChild(heroTs);
				var uiSprites = tss.GetComponentsInChildren<UI2DSprite>();
				foreach (UI2DSprite sprite in uiSprites)
				{
					// Raises every sprite under Root by 4 so the icon draws in front of the item's
					// own widgets.
					sprite.depth += 4;
				}
			}
		}
	}

	private void ShowWeaponFragment(int size, int FragmentID)
	{
		var ts = Show("WeaponFragment");
		ts.GetComponent<UILabel>().text = "x" + size;
		for (int i = 0; i < ts.childCount; i++)
		{
			var tss = ts.GetChild(i);
			if (tss.name.Equals("Root"))
			{
				tss.DestroyAllChild();
				WeaponData data = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(FragmentID));
				var weaponTs = PoolManager.Instance.BorrowResource(data.IconPrefab).transform;
				tss.AttachChild(weaponTs);
				weaponTs.GetComponent<Weapon>().updateUI(data);
			}
			else if (tss.name.Equals("Which"))
			{
				// Activates the child whose name matches GetWhichFragment's result as text.
				tss.SetChildActive(FragmentUtils.GetWhichFragment(FragmentID).ToString());
			}
			else if (tss.name.Equals("BujianText"))
			{
				tss.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(FragmentID);
			}
		}
	}

	private void ShowCharacter(int size, int heroID)
	{
		// Character and Weapon stay up 2.5 seconds and pass an empty background name instead of
		// the Simple default.
		var ts = Show("Character", string.Empty,2.5f);
		var heroData = DataManager.GetBaseHeroData(heroID);
		for (int i = 0; i < ts.childCount; i++)
		{
			var tss = ts.GetChild(i);
			if (tss.name.Equals("HeroRoot"))
			{
				tss.DestroyAllChild();
				var heroTs = PoolManager.Instance.BorrowResource(DataManager.GetBaseHeroData(heroID).PrefabShopIconPath).transform;
				tss.AttachChild(heroTs);
				var uiSprites = tss.GetComponentsInChildren<UI2DSprite>();
				foreach (UI2DSprite sprite in uiSprites)
				{
					sprite.depth += 4;
				}
			}
			else if (tss.name.Equals("Name"))
			{
				tss.GetComponent<UILabel>().text = heroData.Name;
			}
			else if (tss.name.Equals("Fighting_Text"))
			{
				tss.GetComponent<UILabel>().text = HeroControler.Instance.GetCurFinalOverall(heroData).ToString();
			}
			else if (tss.name.Equals("Star"))
			{
				// The star display is derived in two steps: the hero's current max star ID is
				// mapped to a level ID, which SetChildActiveForStar then uses.
				int maxStartID = Util.GetCurMaxStarID(false, heroData.Id);
				maxStartID = Util.GetWeaponHeroLevelID(maxStartID);
				tss.SetChildActiveForStar(maxStartID);
			}
		}
	}

	private void ShowWeapon(int size, int weaponID)
	{
		var ts = Show("Weapon", string.Empty, 2.5f);
		// Turning the item off and on re-runs its OnEnable handlers, so enable-driven effects
		// restart even when it was already active.
		ts.gameObject.SetActive(false);
		ts.gameObject.SetActive(true);
		var weaponData = DataManager.GetBaseWeaponData(weaponID);
		for (int i = 0; i < ts.childCount; i++)
		{
			var tss = ts.GetChild(i);
			if (tss.name.Equals("WeaponRoot"))
			{
				tss.DestroyAllChild();
				var weaponTS = PoolManager.Instance.BorrowResource(weaponData.IconPrefab).transform;
				tss.AttachChild(weaponTS);
				weaponTS.GetComponent<Weapon>().updateUI(weaponData);
				var uiSprites = tss.GetComponentsInChildren<UI2DSprite>();
				foreach (UI2DSprite sprite in uiSprites)
				{
					sprite.depth += 4;
				}
			}
			else if (tss.name.Equals("WeaponName"))
			{
				tss.GetComponent<UILabel>().text = weaponData.Name;
			}
			else if (tss.name.Equals("Star"))
			{
				int maxStartID = Util.GetCurMaxStarID(true, weaponID);
				maxStartID = Util.GetWeaponHeroLevelID(maxStartID);
				tss.SetChildActiveForStar(maxStartID);
			}
			else if (tss.name.Equals("AttributeRestraint"))
			{
				tss.SetChildActive(weaponData.AttackType.ToString());
			}
			else if (tss.name.Equals("Fighting_Text"))
			{
				tss.GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalOveall(weaponData.Id, true, false).ToString();
			}
		}
	}

	private void ShowFighting(int old, int newFighting)
	{
		// Fighting stays up about 1.67 seconds; the label that counts up sits under a nested child
		// that is also named Fighting.
		var ts = Show("Fighting", string.Empty, 1.6666f).Find("Fighting");
		ts.gameObject.SetActive(false);
		ts.gameObject.SetActive(true);
		
		for (int i = 0; i < ts.childCount; i++)
		{
			var tss = ts.GetChild(i);
			if (tss.name.Equals("Text"))
			{
				// When the time scale is zero, the new value is written directly instead of being
				// counted up by the coroutine.
				if (TimeManager.GetTimeScale() == 0)
				{
					tss.GetComponent<UILabel>().text = newFighting.ToString();
				}
				else
				{
					tss.GetComponent<UILabel>().text = old.ToString();
					// Starts at the old value and counts to the new one over 0.6 seconds.
					StartCoroutine(AddTextNumFighting(tss.GetComponent<UILabel>(), old, newFighting, 0.6f));
				}
			}
		}
	}

	/// <summary>
	/// Same count-up as AddTextNum, but it starts after a 0.2 second pause and plays a sound on
	/// each step.
	/// </summary>
	IEnumerator AddTextNumFighting(UILabel label, float oldText, float newText, float duration = 0.2f)
	{
		yield return new WaitForSeconds(0.2f);

		float t = 0.0f;
		while (t < duration)
		{
			AudioManager.PlaySound(AudioManager.PowerAddFilePath, 0.1f);
			label.text = ((int)(oldText + (newText - oldText) * t / duration)).ToString();
			yield return new WaitForFixedUpdate();
			t += Time.deltaTime;
		}
		label.text = newText.ToString();
	}

	private void ShowUpgrade(int old, int newUpgrade)
	{
		var ts = Show("Upgrade", string.Empty, 2.5f);
		AudioManager.PlaySound(AudioManager.LevelUpFilePath, 0.1f);
		ts.gameObject.SetActive(false);
		ts.gameObject.SetActive(true);
		
		ts.GetComponentInChildren<UILabel>().text = old.ToString();
		if (TimeManager.GetTimeScale() == 0)
		{
			ts.GetComponentInChildren<UILabel>().text = newUpgrade.ToString();
		}
		else
		{
			ts.GetComponentInChildren<UILabel>().text = old.ToString();
			StartCoroutine(AddTextNum(ts.GetComponentInChildren<UILabel>(), old, newUpgrade, 0.6f));
		}
	}

	IEnumerator AddTextNum(UILabel label, float oldText, float newText, float duration = 0.2f)
	{
		float t = 0.0f;
		while (t < duration)
		{
			// Linear interpolation truncated to int; for example, old 100, new 200 and duration
			// 0.6 show 150 at t 0.3.
			label.text = ((int)(oldText + (newText - oldText) * t / duration)).ToString();
			yield return new WaitForFixedUpdate();
			t += Time.deltaTime;
		}
		// The loop stops before t reaches duration, so the exact final value is set here.
		label.text = newText.ToString();
	}

	public void ShowTips(string tips)
	{
		var ts = Show("Text");
		ts.GetComponentInChildren<UILabel>().text = tips;
	}

	/// <summary>
	/// For Fighting and Upgrade, ExtraData carries the old value and Num the new one; for fragments
	/// and characters, ExtraData is the ID.
	/// </summary>
	public void ShowItem(Item_Type type, int ExtraData, int Num)
	{
		if (gameObject == null)
		{
			return;
		}
		
		if (isShowing)
		{
			// Drops the oldest entry before adding so at most three stay pending: with A, B, C
			// queued, adding D leaves B, C, D.
			if (showQueue.Count > 2)
			{
				showQueue.RemoveAt(0);
			}
			
			var data = new SlotData();
			// The type is stored as an int and cast back to Item_Type when Update dequeues it.
			data.Type = (int)type;
			data.ExtraData = ExtraData;
			data.Amount = Num;
			showQueue.Add(data);
		}
		else
		{
			switch (type)
			{
				case Item_Type.Gold:
					ShowGold(Num);
					break;
				case Item_Type.Gem:
					ShowGem(Num);
					break;
				case Item_Type.WeaponFragment:
					ShowWeaponFragment(Num, ExtraData);
					break;
				case Item_Type.CharacterFragment:
					ShowCharacterFragment(Num, ExtraData);
					break;
				case Item_Type.Character:
					ShowCharacter(Num, ExtraData);
					break;
				case Item_Type.Weapon:
					break;
				case Item_Type.Fighting:
					ShowFighting(ExtraData, Num);
					break;
				case Item_Type.Upgrade:
					ShowUpgrade(ExtraData, Num);
					break;
				case Item_Type.Lottery:
					ShowLottery(Num);
					break;
				case Item_Type.EndlessGold:
					ShowEndlessGold(Num);
					break;
			}
		}
	}

	public override void CloseOwn()
	{
		// Resets the item children and re-enables the background before the base close runs.
		OtherTransform.SetChildActive(string.Empty);
		bg.gameObject.SetActive(true);
		base.CloseOwn();
	}
}
