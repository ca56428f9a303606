/*
 * One weighted candidate for the start-of-game gift pop-up, pointing at a gift by GiftID.
 */
using UnityEngine;

/// <summary>
/// 开局弹出礼包的权重
/// </summary>
public class GiftPopData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    //GiftPop_TYPE
    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public int LevelZone { get; set; }

    [CsvColumn]
    public int GiftID { get; set; }

    /// <summary>
    /// Parsed as a float with a dot as the decimal separator, e.g. "0.25".
    /// </summary>
    [CsvColumn]
    public float Probability { get; set; }
}
