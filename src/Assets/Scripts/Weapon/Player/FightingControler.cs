/*
 * Computes total power as a stored base value plus the overall values of owned heroes and weapons,
 * and shows the power-up dialog when that total rises. GetAllFighting must run first, since it
 * caches the total in newFighting, which ShowChangeDialog compares against the last shown total.
 */
using UnityEngine;

public class FightingControler
{
	private static int newFighting;
	private static int showFighting;

	public static int GetAllFighting()
	{
		// Uses the base value saved under the Fighting key, or 200 if none is saved.
		int normal = GameRunningData.LoadData(Pref_Key.Fighting.ToString(), 200);
		normal += GetWeaponFighting();
		normal += GetHeroFighting();
		newFighting = normal;
		return normal;
	}

	public static int GetHeroFighting()
	{
		int sum = 0;
		var list = HeroControler.Instance.GetAllHeroDataShouldShow(100);
		foreach (var item in list)
		{
			if(Util.IsHaveHero(item.Id))
			{
				sum += HeroControler.Instance.GetCurFinalOverall(item);
			}
		}
		return sum;
	}

	public static int GetWeaponFighting()
	{
		int sum = 0;
		var list = WeaponControler.Instance.GetAllWeaponDataShouldShow();
		foreach (var item in list)
		{
			if(Util.IsHaveWeapon(item.Id))
			{
				sum += WeaponControler.Instance.GetCurDisplayFinalOveall(item.Id, true, WeaponControler.Instance.IsGoldWeapon(item.Id));
			}
		}
		return sum;
	}
	
	public static void ShowChangeDialog()
	{
		if (showFighting == newFighting)
		{
			return;
		}

		// No dialog appears on the first change (showFighting is still 0) or on a drop; for
		// example, a rise from 500 to 650 counts up from 500 to 650.
		if (showFighting != 0 && showFighting < newFighting)
		{
			SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
			simpleDialog.ShowItem(Item_Type.Fighting, showFighting, newFighting);
		}

		showFighting = newFighting;
	}
}
