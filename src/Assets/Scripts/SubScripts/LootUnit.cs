/*
 * A serializable record pairing a loot prefab with a per-piece value and a piece count.
 */
using UnityEngine;

/// <summary>
/// 一种掉落：掉落物预制、每个的数值、个数
/// </summary>
[System.Serializable]
public class LootUnit
{
    public GameObject lootObj;
    public int lootValue;
    public int lootCount;
}
