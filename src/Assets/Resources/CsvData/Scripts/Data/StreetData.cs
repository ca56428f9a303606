/*
 * Street object prefab; Prefab is stored as "Prefab/Street/" plus the cell without its extension.
 */
using UnityEngine;

/// <summary>
/// 街道物件预制
/// </summary>
public class StreetData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn(PathPrefix = "Prefab/Street/", IsResource = true)]
    public string Prefab { get; set; }
}
