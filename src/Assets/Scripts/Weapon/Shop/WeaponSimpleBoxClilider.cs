/*
 * Turns the box collider on at enable only while the shop panel is open.
 */
using UnityEngine;

public class WeaponSimpleBoxClilider : MonoBehaviour
{
	public BoxCollider2D box;

	private void OnEnable()
	{
		if(box != null)
		{
			box.enabled = HudManager.Instance.GetOpenHud(HudType.PanelShop) != null;
		}
	}
}
