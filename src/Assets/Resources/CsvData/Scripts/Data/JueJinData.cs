/*
 * A CSV row type holding a duration in seconds, gold and gem amounts, a push ID and two push
 * texts, each filled from its [CsvColumn] column.
 */
using UnityEngine;

/// <summary>
/// 掘金
/// </summary>
public class JueJinData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    //秒
    [CsvColumn]
    public int NuggetsTime { get; set; }

    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Gem { get; set; }

    [CsvColumn]
    public int PushID { get; set; }

    [CsvColumn]
    public string PushText1 { get; set; }

    [CsvColumn]
    public string PushText2 { get; set; }
}
