/*
 * Applies the hero's melee hits to each Character this trigger touches, at most once per target
 * until the object is disabled. During the DaoSkill hero state it passes -1 to ColliderAttack;
 * otherwise it passes the melee attack state's GetWhichState value.
 */
using UnityEngine;
using System.Collections.Generic;


public class Weapon_Collider : MonoBehaviour {

	public Hero hero;
	public float damageScale;

	List<GameObject> enemyAttack = new List<GameObject>();

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (!(BattleScene.Instance.hero is Hero))
			return;
		
		Character attackTarget = collider.gameObject.GetComponent<Character>();
		
		if (attackTarget != null && !enemyAttack.Contains(collider.gameObject))
		{
			if (BattleScene.Instance.GetHero().heroState == HeroState.DaoSkill)
			{
				hero.ColliderAttack(attackTarget, -1, damageScale);
			}
			else  if(hero.currState is HeroMeleeAttackState)
			{
				hero.ColliderAttack(attackTarget, (hero.currState as HeroMeleeAttackState).GetWhichState(), damageScale);
			}
			
			// The object is recorded even when neither branch attacked, so it is skipped until the
			// next disable.
			enemyAttack.Add(collider.gameObject);
		}
	}

	void OnDisable()
	{
		enemyAttack.Clear();
	}
}
