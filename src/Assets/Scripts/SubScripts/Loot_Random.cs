/*
 * Each Init picks one entry from parallel arrays of names, values, counts and probabilities. The
 * chosen entry becomes the only LootUnit in finalLoot, using a prefab loaded from
 * Prefab/Loot/<name>.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 随机掉落：按概率从几种掉落中选一种
/// </summary>
public class Loot_Random : Loot
{
    public string[] lootNames = new string[] { "Gold", "Gem" };
    public int[] lootValues = new int[] { 10, 1 };
    public int[] lootCounts = new int[] { 3, 1 };
    public float[] probabilities = new float[] { 0.8f, 0.2f };

    [System.NonSerialized] public List<LootUnit> finalLoot = new List<LootUnit>();

    public override void Init(GameObjectPool pool)
    {
        base.Init(pool);
        // A new list on every Init keeps pooled reuse from piling up units from earlier rolls.
        finalLoot = new List<LootUnit>();
        float roll = Random.value;
        for (int i = 0; i < lootNames.Length; i++)
        {
            // Walks down the probabilities. For example, a roll of 0.85 leaves 0.05 after Gold, so
            // Gem is chosen. A roll of 0.3 picks Gold.
            roll -= probabilities[i];
            // The last index is taken whatever the remaining roll, so probabilities that sum to
            // less than 1 still yield a drop. All four arrays need at least lootNames.Length
            // entries.
            if (roll <= 0 || i == lootNames.Length - 1)
            {
                GameObject prefab = PoolManager.Instance.InitResource("Prefab/Loot/" + lootNames[i])._prefab;
                finalLoot.Add(new LootUnit { lootObj = prefab, lootValue = lootValues[i], lootCount = lootCounts[i] });
                break;
            }
        }
    }
}
