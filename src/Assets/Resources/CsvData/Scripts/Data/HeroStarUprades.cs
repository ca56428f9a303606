using UnityEngine;

/// <summary>
/// 角色升星：FromId/ToId 为 原始ID*100+星级
/// </summary>
public class HeroStarUprades : Data
{
    [CsvColumn]
    public int FromId { get; set; }

    [CsvColumn]
    public int ToId { get; set; }

    //所需碎片
    [CsvColumn]
    public int Fragment { get; set; }
}
