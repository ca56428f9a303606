/*
 * Blocks the hero with a stationary Character built from a Zombie table entry. Each frame, after
 * the base update, a hero left of it is held back.
 */
using UnityEngine;

/// <summary>
/// 路障：挡住英雄前进（英雄的移动范围到它为止），打掉才能过去
/// </summary>
public class Roadblock : Character
{
    public override void InitData()
    {
        // Stats come from the same Zombie table as monsters, and moveSpeed is forced to 0 so it
        // never moves.
        ZombieData data = DataManager.Zombies.GetObject(id);
        type = data.Type;
        defenceType = data.DefenceType;
        hitSound = data.HurtSoundPath;
        dieSound = data.DieSoundPath;
        lifeMax = data.Life;
        moveSpeed = 0;
    }

    protected override void Update()
    {
        base.Update();
        Character hero = BattleScene.Instance.hero;
        if (Dying || hero == null)
            return;
        //英雄不能穿过路障
        float stop = transform.position.x - colliderBorder.x - hero.colliderBorder.x;
        // Only a hero coming from the left is clamped. For example, a roadblock at x 10 with
        // border 0.5 and a hero border of 0.3 gives stop 9.2, so a hero at 9.5 is pushed back to
        // 9.2.
        if (hero.transform.position.x < transform.position.x && hero.transform.position.x > stop)
        {
            Vector3 pos = hero.transform.position;
            pos.x = stop;
            hero.transform.position = pos;
        }
    }
}
