/*
 * Spawns the objects described by one LevelSpawnerData record into the level: characters such as
 * zombies and roadblocks, loot, traps, portals and direction arrows. In normal play, Update waits
 * for three things in turn: the hero's stage and position must reach the record's trigger, then
 * StartTime seconds of play time must pass, then a random interval between MinInterval and
 * MaxInterval must elapse before each spawn. When Capacity is positive, the number of objects
 * borrowed from a private pool caps how many can be out at once. Spawn picks a position and
 * borrows an instance, from that private pool or from PoolManager. It then initialises the first
 * matching component with the same pool. When checkData is set, the battle gating is skipped,
 * positions are fixed, and zombies are grouped under a child of parent named after the stage
 * level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSpawner : MonoBehaviour
{
    /// <summary>
    /// Optional transform that spawned objects are re-parented under. In checkData mode a zombie
    /// spawn calls parent.Find, so a null parent throws NullReferenceException there.
    /// </summary>
    public Transform parent;
    public LevelSpawnerData data;

    /// <summary>
    /// Switches Update to spawn on every processed frame without stage, trigger or interval checks.
    /// Spawn then uses fixed coordinates, marks zombies ignoreUpdate and groups them by stage.
    /// </summary>
    public bool checkData = false;

    /// <summary>
    /// Set once, the first time the hero reaches the start trigger; it is never cleared.
    /// </summary>
    bool _activated;
    /// <summary>
    /// Successful spawns so far, compared against data.Count.
    /// </summary>
    int _counter = 0;
    /// <summary>
    /// Seconds left before the next spawn may happen; zero lets Update spawn at once.
    /// </summary>
    float _interval = 0;
    /// <summary>
    /// Created only when Capacity &gt; 0, and every later use sits behind the same check.
    /// </summary>
    GameObjectPool _pool;

    /// <summary>
    /// BattleScene.PlayTime captured at activation; data.StartTime is a delay measured from it.
    /// </summary>
    float StartTime = 0;

    // Use this for initialization
    public void Start()
    {
        // A ZombieId replaces PrefabPath with the zombie table's prefab before the pool is built.
        // This writes into the shared data object.
        if (this.data.ZombieId != 0)
            this.data.PrefabPath = DataManager.Zombies.GetObject(this.data.ZombieId).PrefabPath;

        if (this.data.Capacity > 0)
        {
            if (String.IsNullOrEmpty(this.data.PrefabPath))
                Debug.LogError("LevelSpawners error at:" + this.data.ToString());

            // Update compares this pool's BorrowedCount with Capacity to cap how many live objects
            // this spawner has out.
            _pool = new GameObjectPool(this.data.PrefabPath);
        }
        StartTime = 0f;
    }

    // Update is called once per frame
    public void Update()
    {
        // Only odd frame numbers get past this return.
        if (Time.frameCount % 2 == 0)
            return;

        if (checkData)
        {
            // A Count of zero or less never disables the spawner. Here it is only disabled, not
            // destroyed as in play mode.
            if (Spawn() && this.data.Count > 0)
            {
                _counter++;
                if (_counter >= this.data.Count)
                {
                    this.enabled = false;
                }
            }
            return;
        }

        // The spawner idles until the hero's current stage reaches this record's StageLevel, and
        // stops once the battle is complete.
        if (this.data.StageLevel > BattleScene.Instance.currHeroStage)
            return;
        if (BattleScene.Instance.isComplete)
            return;

        // From stage 1 on, it also waits for the stage objective's spawn delay to time out.
        if ( !BattleScene.Instance.quest.objectives_stage.spawnDelayTimeOut && BattleScene.Instance.currHeroStage > 0)
            return;

        if (!_activated)
        {
            // With StartY 0 the trigger is a vertical line: activation happens once hero x reaches
            // StartX. Otherwise the hero must stand inside a box 0.4 wide in x and 0.3 in y around
            // the start point. Example: with StartX 10 and StartY 2, a hero at (10.3, 2.2)
            // activates it and one at (10.5, 2.2) does not.
            if (this.data.StartY == 0)
            {
                if (BattleScene.Instance.hero.transform.position.x < this.data.StartX)
                    return;
            }
            else
            {
                if (Mathf.Abs(BattleScene.Instance.hero.transform.position.y - this.data.StartY) > 0.3f ||
                    Mathf.Abs(BattleScene.Instance.hero.transform.position.x - this.data.StartX) > 0.4f)
                    return;
            }

            StartTime = BattleScene.Instance.PlayTime;
            _activated = true;
        }

        // Example: activation at PlayTime 40 with data.StartTime 3 holds spawning until PlayTime
        // 43.
        if (BattleScene.Instance.PlayTime - StartTime < this.data.StartTime)
            return;

        if (_interval > 0)
        {
            _interval -= Time.deltaTime * 2;//隔一帧才走到这里
            return;
        }

        // When the pool is full, the interval is not reset, so the spawn is retried on the next
        // processed frame once an object is returned.
        if (this.data.Capacity > 0 && _pool.BorrowedCount >= this.data.Capacity)
            return;

        // A false result from Spawn is not counted, but the interval below is still reset. Destroy
        // removes only this component, not its GameObject.
        if (Spawn() && this.data.Count > 0)
        {
            _counter++;
            if (_counter >= this.data.Count)
            {
                this.enabled = false;
                UnityEngine.Object.Destroy(this);
            }
        }
        // Float Range, so both MinInterval and MaxInterval can be drawn.
        _interval = UnityEngine.Random.Range(this.data.MinInterval, this.data.MaxInterval);
    }

    public bool Spawn()
    {
        Vector2 pos = Vector2.zero;

        if (checkData)
        {
            // A nonzero SpawnX means absolute coordinates; otherwise the position is offset from
            // the start trigger by DistanceX and DistanceY.
            if (data.SpawnX != 0)
            {
                pos.x = data.SpawnX;
                pos.y = data.SpawnY;
            }
            else
            {
                pos.x = data.StartX + data.DistanceX;
                pos.y = data.StartY + data.DistanceY;
            }
        }
        else
        {

            // In play mode y is kept inside the hero's moveRange. It is random across the range
            // when both SpawnY and DistanceY are 0; otherwise it is the hero's y plus DistanceY,
            // or SpawnY, clamped 0.01 inside the edges. Example: range 0 to 4, hero y 3.5,
            // DistanceY 1 gives 4.5, clamped to 3.99.
            Character hero = BattleScene.Instance.hero;
            if (data.SpawnX != 0)
            {
                pos.x = data.SpawnX;
            }
            else
            {
                pos.x = data.StartX + data.DistanceX;
            }
            if (data.SpawnY == 0)
            {
                if (data.DistanceY == 0)
                {
                    pos.y = UnityEngine.Random.Range(hero.moveRange.yMin, hero.moveRange.yMax);
                }
                else
                {
                    var y = hero.transform.position.y + this.data.DistanceY;
                    pos.y = Mathf.Clamp(y, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
                }
            }
            else
            {
                pos.y = Mathf.Clamp(data.SpawnY, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
            }
        }

        GameObject go = null;
        // A record without PrefabPath is a single loot drop placed on the map. The component
        // destroys itself after this one attempt and returns false, so Update never counts it.
        if (String.IsNullOrEmpty(this.data.PrefabPath))
        {
            //loot on map...
            if (!String.IsNullOrEmpty(this.data.LootPrefabPath))
            {
                go = PoolManager.Instance.BorrowResource(this.data.LootPrefabPath);

                Loot l = go.GetComponent<Loot>();
                // The loot is handed the PoolManager resource pool it was borrowed from.
                l.Init(PoolManager.Instance._resourcePool[this.data.LootPrefabPath]);
                l.value = this.data.LootValue;
                l.resourcePath = this.data.LootPrefabPath;
                go.transform.position = pos;
                if (parent != null)
                {
                    go.transform.parent = parent;
                }
            }
            else
            {
                Debug.LogError("LevelSpawners error at:" + this.data.ToString());
            }
            this.enabled = false;
            UnityEngine.Object.Destroy(this);
            return false;
        }

        // The same Capacity test as in Start chooses the source, and the matching pool is passed
        // to Init further down.
        if (this.data.Capacity > 0)
        {
            go = _pool.Borrow();
        }
        else
        {
            go = PoolManager.Instance.BorrowResource(this.data.PrefabPath);
        }
        if (go == null)
        {
            Debug.LogError("Can't load prefab at:" + this.data.PrefabPath);
            return false;
        }
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.position = pos;

        if (checkData)
        {
            {
                // Records the instance's current local scale as the SceneObject's default.
                SceneObject soComponent = go.GetComponent<SceneObject>();
                if (soComponent != null)
                    soComponent.defaultlocalScale = soComponent.transform.localScale;
            }
        }

        Character c = go.GetComponent<Character>();
        if (c != null)
        {
            // AttackMode is matched case-sensitively. An empty value leaves the prefab's mode
            // unchanged, and an unknown one only logs an error.
            if (this.data.ZombieId != 0)
            {
                if (c is Zombie)
                {
                    ((Zombie)c).id = this.data.ZombieId;
                    if (string.IsNullOrEmpty(this.data.AttackMode))
                    {
                    }
                    else if (this.data.AttackMode.Equals("Static"))
                    {
                        ((Zombie)c).attackMode = ZombieAttackMode.Static;
                    }
                    else if (this.data.AttackMode.Equals("Attacking"))
                    {
                        ((Zombie)c).attackMode = ZombieAttackMode.Attacking;
                    }
                    else if (this.data.AttackMode.Equals("Free"))
                    {
                        ((Zombie)c).attackMode = ZombieAttackMode.Free;
                    }
                   else if (this.data.AttackMode.Equals("Passive"))
                    {
                        ((Zombie)c).attackMode = ZombieAttackMode.Passive;
                    }
                   else if (this.data.AttackMode.Equals("Guard"))
                   {
                       ((Zombie)c).attackMode = ZombieAttackMode.Guard;
                   }
                    else
                    {
                        Debug.LogError("Can't find ZombieAttackMode:" + this.data.AttackMode);
                    }

                    if (checkData)
                    {
                        c.ignoreUpdate = true;
                        // Zombies of the same stage share one child of parent named after
                        // StageLevel, created on first use.
                        Transform t = parent.Find(this.data.StageLevel.ToString());
                        if (t == null)
                        {
                            t = (new GameObject()).transform;
                            t.name = this.data.StageLevel.ToString();
                            t.parent = parent;
                        }
                        c.transform.parent = t;
                    }
                    else
                    {
                        c.ignoreUpdate = false;
                    }
                }
                else if (c is Roadblock)
                {
                    ((Roadblock)c).id = this.data.ZombieId;
                }
            }
            // LootCount > 0 with a negative LootValue rolls random loot. A LootValue of zero or
            // more gives one fixed unit. A zombie with zero count and value gets
            // Zombie.lootPrefabPath with zero value and count. Anything else gets no loot.
            if (this.data.LootCount > 0 )
            {
                if (this.data.LootValue <0)
                {
                    // A Loot_Random instance is borrowed only to read finalLoot after Init(null),
                    // then released through MyDestroy.
                    GameObject prefab_loot = PoolManager.Instance.BorrowResource(this.data.LootPrefabPath);
                    Loot_Random lr = prefab_loot.GetComponent<Loot_Random>();
                    lr.Init(null);
                    c.lootUnits = new List<LootUnit>();
                    foreach (LootUnit lu in lr.finalLoot)
                    {
                        // Each rolled unit is rebuilt from a prefab loaded by a path made from its
                        // object's name. Setting resourcePath here changes the shared prefab, not
                        // an instance.
                        string str = "Prefab/Loot/" + lu.lootObj.name;
                        GameObject prefab = PoolManager.Instance.InitResource(str)._prefab;
                        int value = lu.lootValue;
                        int count = lu.lootCount;
                        LootUnit unit = new LootUnit { lootObj = prefab, lootValue = value, lootCount = count };
                        c.lootUnits.Add(unit);
                        Loot loot = prefab.GetComponent<Loot>();
                        loot.resourcePath = str;
                    }
                    lr.MyDestroy();
                }
                else
                {
                    GameObject prefab = PoolManager.Instance.InitResource(this.data.LootPrefabPath)._prefab;
                    int value = this.data.LootValue;
                    int count = this.data.LootCount;

                    LootUnit unit = new LootUnit { lootObj = prefab, lootValue = value, lootCount = count };
                    c.lootUnits = new List<LootUnit>();
                    c.lootUnits.Add(unit);
                    Loot l = prefab.GetComponent<Loot>();
                    l.resourcePath = this.data.LootPrefabPath;
                }
            }
            else if (this.data.LootCount == 0 && c is Zombie && this.data.LootValue == 0)
            {
                // Overwrites LootPrefabPath in the shared data record with the zombie default.
                this.data.LootPrefabPath = Zombie.lootPrefabPath;
                GameObject prefab = PoolManager.Instance.InitResource(this.data.LootPrefabPath)._prefab;
                int value = this.data.LootValue;
                int count = this.data.LootCount;

                LootUnit unit = new LootUnit { lootObj = prefab, lootValue = value, lootCount = count };
                c.lootUnits = new List<LootUnit>();
                c.lootUnits.Add(unit);
                Loot l = prefab.GetComponent<Loot>();
                l.resourcePath = this.data.LootPrefabPath;
            }
            else
            {
                c.lootUnits = null;
            }
            // The character is given the same pool its instance was borrowed from.
            if (this.data.Capacity > 0)
            {
                c.Init(_pool);
            }
            else
            {
                c.Init(PoolManager.Instance._resourcePool[this.data.PrefabPath]);
            }
            return true;
        }

        // Non-character objects are tried in order: Loot, Trap, Portal, then DirectionArror. Only
        // the first match is initialised, and the last three receive ZombieId as their id.
        Loot loot_ = go.GetComponent<Loot>();
        if (loot_ != null)
        {
            if (this.data.Capacity > 0)
            {
                loot_.Init(_pool);
            }
            else
            {
                loot_.Init(PoolManager.Instance._resourcePool[this.data.PrefabPath]);
            }
            return true;
        }

        Trap t_ = go.GetComponent<Trap>();
        if (t_ != null)
        {
            t_.id = this.data.ZombieId;
            if (this.data.Capacity > 0)
            {
                t_.Init(_pool);
            }
            else
            {
                t_.Init(PoolManager.Instance._resourcePool[this.data.PrefabPath]);
            }
            return true;
        }

        Portal p_ = go.GetComponent<Portal>();
        if (p_ != null)
        {
            p_.id = this.data.ZombieId;
            p_.Init(this.data.Capacity > 0 ? _pool : PoolManager.Instance._resourcePool[this.data.PrefabPath]);
            return true;
        }

        DirectionArror d_ = go.GetComponent<DirectionArror>();
        if (d_ != null)
        {
            d_.id = this.data.ZombieId;
            if (this.data.Capacity > 0)
            {
                d_.Init(_pool);
            }
            else
            {
                d_.Init(PoolManager.Instance._resourcePool[this.data.PrefabPath]);
            }
            return true;
        }


        // An object with none of these components still counts as a successful spawn.
        return true;
    }
}
