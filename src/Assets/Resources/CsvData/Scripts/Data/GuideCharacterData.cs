/*
 * One character spawned during a guide step: hero or not, which character and weapon, its facing,
 * position and animation state.
 */
using UnityEngine;

/// <summary>
/// 指引中生成的角色
/// </summary>
public class GuideCharacterData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// Bool cells accept only 1/0 or true/false; anything else logs an error and leaves false.
    /// </summary>
    [CsvColumn]
    public bool IsHero { get; set; }

    [CsvColumn]
    public int CharacterId { get; set; }

    [CsvColumn]
    public int CharacterWeaponId { get; set; }

    [CsvColumn]
    public bool Flipped { get; set; }

    [CsvColumn]
    public float SpawnX { get; set; }

    [CsvColumn]
    public float SpawnY { get; set; }

    [CsvColumn]
    public string State { get; set; }

    [CsvColumn]
    public string StateTrigger { get; set; }
}
