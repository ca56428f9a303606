/*
 * Places one street object, StreetObjId, on one street, StreetId.
 */
using UnityEngine;

/// <summary>
/// 街道上的静态物件
/// </summary>
public class StaticStreetData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public int StreetObjId { get; set; }
}
