/*
 * A CSV row type whose properties are each marked [CsvColumn], so the table loader fills them
 * column by column.
 */
using UnityEngine;

/// <summary>
/// 指引镜头
/// </summary>
public class GuideCameraData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public bool CF_Active { get; set; }

    //最小,最大
    [CsvColumn]
    public string CF_RangeX { get; set; }

    [CsvColumn]
    public bool CF_Now { get; set; }

    [CsvColumn]
    public bool AutoNextGuide { get; set; }
}
