/*
 * Passes each Character touching this trigger to the bullet's OnDamage once per enable. The owner
 * passed is the hero of the bullet's weapon, or null when the bullet has no weapon. The hit list
 * clears on disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_ColliderForBullet : MonoBehaviour
{
	List<GameObject> enemyAttack = new List<GameObject>();
	public Bullet bullet;
	public float damageScale = 1f;
	
	public void OnTriggerEnter2D(Collider2D collider)
	{
		Character attackTarget = collider.gameObject.GetComponent<Character>();
		
		if (attackTarget != null 
		    && !enemyAttack.Contains(collider.gameObject)
		    )
		{	

			Character owner = null;
		  
			if( bullet._weapon!= null )
				owner= bullet._weapon.hero;
			
			bullet.OnDamage(attackTarget, damageScale,owner);
			
			enemyAttack.Add(collider.gameObject);
		}
	}
	
	void OnDisable()
	{
		enemyAttack.Clear();
	}
}
