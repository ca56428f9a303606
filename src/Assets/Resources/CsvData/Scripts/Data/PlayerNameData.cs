/*
 * One name fragment with a numeric Type.
 */
using UnityEngine;

/// <summary>
/// 随机名字片段
/// </summary>
public class PlayerNameData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public string Name { get; set; }
}
