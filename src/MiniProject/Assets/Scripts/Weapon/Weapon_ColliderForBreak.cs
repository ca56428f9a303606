/*
 * Deals break-weapon damage to Zombie or Roadblock targets that touch this trigger, once per
 * target per enable. On enable it reads a weapon id from the nearest ancestor named with "Break_",
 * then takes the Weapon_Hero of the child with that name under the hero's weapon mount.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_ColliderForBreak : MonoBehaviour
{
	private string _breakWeaponId;
	private Character _character;
	List<GameObject> enemyAttack = new List<GameObject>();

	public Weapon weapon;
	
	
	public float damageScale = 0.3f;

	// Use this for initialization
	public void OnEnable ()
	{
		GetWeaponId(transform);

		Transform breakWeapon = BattleScene.Instance.GetHero().weaponMount.Find(_breakWeaponId);
		
		// If no child matches, weapon keeps whatever value it already had.
		if (breakWeapon != null)
			weapon = breakWeapon.GetComponent<Weapon_Hero>();
	}

	/// <summary>
	/// Climbs the parents. "Break_3" splits into two parts and gives id "3". A matching name with
	/// extra underscores stops the climb but leaves the id unchanged.
	/// </summary>
	void GetWeaponId(Transform t)
	{
		if (t.parent != null)
		{
			if (t.parent.name.IndexOf("Break_") != -1)
			{
				string[] s = t.parent.name.Split(new char[] { '_' });

				if (s.Length == 2)
				{
					_breakWeaponId = s[1];
				}

			}
			else
			{
				GetWeaponId(t.parent);
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		_character = collider.gameObject.GetComponent<Character>();

		if (_character != null && !enemyAttack.Contains(collider.gameObject))
		{
			OnDamage(_character, damageScale, weapon.hero);
			// The object is recorded even when OnDamage ignores it because it is not a Zombie or
			// Roadblock.
			enemyAttack.Add(collider.gameObject);
		}
	}

	void OnDisable()
	{
		enemyAttack.Clear();
	}

	public void OnDamage(Character target, float damageScale = 1f, Character source = null)
	{
		if (target is Zombie || target is Roadblock)
		{
			Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);

			// With the default damageScale of 0.3, a DamageCorrection of 100 deals 30.
			target.TakeDamage(weapon.DamageCorrection() * damageScale, weapon.weaponData.AttackType, source);
			// The pause is set only when the target has a CharGravity whose _firstTouchPlane flag
			// is false.
			if (target.CharGravity != null && !target.CharGravity._firstTouchPlane)
			{
				target.CharGravity.pauseTime = 0.3f;
			}
		}
	}
}
