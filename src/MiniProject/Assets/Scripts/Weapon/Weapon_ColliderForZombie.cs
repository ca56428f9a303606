/*
 * Zombie attack hitbox that damages each non-Zombie Character once per enable, plays the attack
 * sound and knocks back heroes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_ColliderForZombie : MonoBehaviour {
	public Zombie zombie;
	private int damage;

	public float knockBackDist;

	List<GameObject> enemyAttack = new List<GameObject>();

	public float damageScale = 1f;

	public void OnTriggerEnter2D(Collider2D collider)
	{
		Character attackTarget = collider.gameObject.GetComponent<Character>();

		if (attackTarget != null
				&& !enemyAttack.Contains(collider.gameObject)
				&& !(attackTarget is Zombie))//僵尸不需要攻击僵尸  太乱啦
		{
			// Truncated to int: scale 1.5 with zombie damage 7 gives 10.
			damage = (int)(damageScale * zombie.damage);

			AudioManager.PlaySound(zombie.attackSound, 0.1f, 1);

			attackTarget.TakeDamage(damage, 0);
			// A knockBackDist of zero disables knockback.
			if(attackTarget is Hero && knockBackDist != 0){
				attackTarget.Knockback(knockBackDist, zombie);
			}
			
			enemyAttack.Add(collider.gameObject);
		}
	}
	
	void OnDisable()
	{
		enemyAttack.Clear();
	}
	/// <summary>
	/// Lets the same targets be hit again without disabling the object.
	/// </summary>
	public void Clear(){
		enemyAttack.Clear();
	}
}
