/*
 * Item slot row: item type, extra ID, amount, quality and draw weight. Check casts Type to
 * Item_Type. For characters, weapons and their fragments, it passes ExtraData to CheckData, with
 * true for fragments and false otherwise. Any other type passes.
 */
using UnityEngine;

/// <summary>
/// 物品格子：类型(Item_Type)、附加ID(角色/武器/碎片ID)、数量；老虎机奖池、每日奖励、邮件物品共用
/// </summary>
public class SlotData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    //Item_Type
    [CsvColumn]
    public int Type { get; set; }

    //角色/武器ID或碎片ID
    [CsvColumn]
    public int ExtraData { get; set; }

    [CsvColumn]
    public int Amount { get; set; }

    //品质 1普通 2高级
    [CsvColumn]
    public int Quality { get; set; }

    //抽中权重
    [CsvColumn]
    public float Probability { get; set; }

    [CsvColumn]
    public string Text { get; set; }

    /// <summary>角色、武器及其碎片的ID必须在表中</summary>
    public override bool Check()
    {
        // A Type matching none of the four cases, including a number with no Item_Type member,
        // falls through to true.
        switch ((Item_Type)Type)
        {
            case Item_Type.CharacterFragment:
                return CheckData.CheckHero(ExtraData, true);
            case Item_Type.Character:
                return CheckData.CheckHero(ExtraData, false);
            case Item_Type.WeaponFragment:
                return CheckData.CheckWeapon(ExtraData, true);
            case Item_Type.Weapon:
                return CheckData.CheckWeapon(ExtraData, false);
        }
        return true;
    }
}
