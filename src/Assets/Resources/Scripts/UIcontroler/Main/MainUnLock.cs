/*
 * Shows the next level-up unlock the player can look forward to, and on each enable first grants
 * any unlock rewards for levels reached since the last stored level. UpdateUI reads the stored
 * Last_Level and the current level, hands out rewards for the rows between them and saves the
 * current level. It then scans the upgrade table upward for the next row with an unlock title.
 * That row picks a child of type to show, fills the child's Root with a pooled icon and sets the
 * labels; when no such row exists the whole object deactivates. Pressing the object shows tipPanel
 * until the press is released.
 */
using UnityEngine;


public class MainUnLock : MonoBehaviour 
{
	public GameObject tipPanel;
	public Transform type;
	public UILabel level;
	public UILabel title;
	public UILabel tips;
	
	/// <summary>
	/// The tip panel is hidden on both enable and disable, so a press that was still held when the
	/// object went inactive does not leave it showing.
	/// </summary>
	void OnEnable()
	{
		tipPanel.SetActive(false);
		UpdateUI();
	}
	
	void OnDisable()
	{
		tipPanel.SetActive(false);
	}
	
	void UpdateUI()
	{
		int currLevel = GameRunningData.Instance.CurrLevel;
		int lastLevel = GameRunningData.LoadData(Pref_Key.Last_Level.ToString(),1);
		// Each reward is granted once. With a stored level of 3 and a current level of 5, rows 4
		// and 5 are checked, then 5 is saved so the next enable starts after it. A missing key
		// reads as 1.
		for(int i = lastLevel+1; i <= currLevel; i++)
		{
			PlayerUpgradesData playerUpgradesData = DataManager.PlayerUpgrades.GetObject(i);
			if(playerUpgradesData != null && !string.IsNullOrEmpty(playerUpgradesData.UnLockTitle))
			{
				Util.GetItem((Item_Type)playerUpgradesData.UnLockType,playerUpgradesData.ExtraData,playerUpgradesData.Amount,true,HudType.None,true);
			}
		}
		GameRunningData.SaveData(Pref_Key.Last_Level.ToString(),currLevel);
		
		PlayerUpgradesData tmpPlayerUpgradesData = null;
		// Searches rows above the current level, up to 49, for the first one with an unlock title.
		// If currLevel is 49 or more the loop never runs, the variable stays null and the object
		// hides itself.
		for(int i = currLevel+1; i <= 49; i++)
		{
			tmpPlayerUpgradesData = DataManager.PlayerUpgrades.GetObject(i);
			if(tmpPlayerUpgradesData == null)continue;
			if(!string.IsNullOrEmpty(tmpPlayerUpgradesData.UnLockTitle))break;
		}
		if(tmpPlayerUpgradesData == null || string.IsNullOrEmpty(tmpPlayerUpgradesData.UnLockTitle))
		{
			gameObject.SetActive(false);
			return;
		}
		
		// Activates the child of type whose name is the numeric unlock type and returns it; that
		// child's Root receives the icon.
		Transform tmpTransform = type.SetChildActive(tmpPlayerUpgradesData.UnLockType.ToString());
		switch((Item_Type)tmpPlayerUpgradesData.UnLockType)
		{
		case Item_Type.Character:
			HeroData tmpHeroData  = DataManager.GetBaseHeroData(tmpPlayerUpgradesData.ExtraData);
			Transform tmpHeroTransform = PoolManager.Instance.BorrowResource(tmpHeroData.PrefabHeadPath).transform;
			tmpTransform.FindChild("Root").DestroyAllChild();
			tmpTransform.FindChild("Root").AttachChild(tmpHeroTransform);
			foreach(UI2DSprite tmpSprite in tmpHeroTransform.GetComponentsInChildren<UI2DSprite>())
			{
				// The borrowed icon's sprites are lifted two depth steps above their prefab
				// values, and the same bump follows in each branch.
				tmpSprite.depth = tmpSprite.depth + 2;
			}
			break;
			
		case Item_Type.CharacterFragment:
			// Fragment branches resolve the whole hero or weapon through the fragment's base ID
			// and show that item's icon.
			int heroFragmentDataID = FragmentUtils.GetFragmentBaseID(tmpPlayerUpgradesData.ExtraData);
			HeroData fragmentData = DataManager.GetBaseHeroData(heroFragmentDataID);
			GameObject fragmentGameObj = PoolManager.Instance.BorrowResource(fragmentData.PrefabHeadPath);
			tmpTransform.FindChild("Root").DestroyAllChild();
			tmpTransform.FindChild("Root").AttachChild(fragmentGameObj.transform);
			foreach(UI2DSprite tmpWeaponSprite in fragmentGameObj.GetComponentsInChildren<UI2DSprite>())
			{
				tmpWeaponSprite.depth = tmpWeaponSprite.depth + 2;
			}
			break;
			
		case Item_Type.Weapon:
			WeaponData weaponData = DataManager.GetBaseWeaponData(tmpPlayerUpgradesData.ExtraData);
			GameObject tmpWeaponGameObj = PoolManager.Instance.BorrowResource(weaponData.IconPrefab);
			tmpTransform.FindChild("Root").DestroyAllChild();
			tmpTransform.FindChild("Root").AttachChild(tmpWeaponGameObj.transform);
			tmpWeaponGameObj.GetComponent<Weapon>().updateUI(weaponData,null);
			foreach(UI2DSprite tmpWeaponSprite in tmpWeaponGameObj.GetComponentsInChildren<UI2DSprite>())
			{
				tmpWeaponSprite.depth = tmpWeaponSprite.depth + 2;
			}
			break;
		case Item_Type.WeaponFragment:
			int fragmentID = FragmentUtils.GetFragmentBaseID(tmpPlayerUpgradesData.ExtraData);
			WeaponData weaponFragmentData = DataManager.GetBaseWeaponData(fragmentID);
			GameObject fragmentWeaponGameObj = PoolManager.Instance.BorrowResource(weaponFragmentData.IconPrefab);
			tmpTransform.FindChild("Root").DestroyAllChild();
			tmpTransform.FindChild("Root").AttachChild(fragmentWeaponGameObj.transform);
			fragmentWeaponGameObj.GetComponent<Weapon>().updateUI(weaponFragmentData,null);
			foreach(UI2DSprite tmpWeaponSprite in fragmentWeaponGameObj.GetComponentsInChildren<UI2DSprite>())
			{
				tmpWeaponSprite.depth = tmpWeaponSprite.depth + 2;
			}
			break;
		}
		
		// The level label shows the zone index of the level named by the row's FromLevel.
		string zoneId_Index = DataManager.Levels.GetObject(tmpPlayerUpgradesData.FromLevel).ZoneId_Index;
		level.text = zoneId_Index;
		title.text = tmpPlayerUpgradesData.UnLockTitle.ToString();
		tips.text = tmpPlayerUpgradesData.UnLockTips.ToString();
	}
	
	/// <summary>
	/// NGUI press event: the tip panel is visible only while the press is held.
	/// </summary>
	void OnPress(bool isDown)
	{
		if(isDown)
		{
			tipPanel.SetActive(true);
		}
		else
		{
			tipPanel.SetActive(false);
		}
	}
}
