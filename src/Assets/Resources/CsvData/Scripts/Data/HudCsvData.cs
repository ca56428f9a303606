/*
 * Per-HUD settings: the required level, and open and close sounds stored as "Sound/" paths with
 * their extensions removed.
 */
using UnityEngine;

/// <summary>
/// 界面配置：Name 为 HudType
/// </summary>
public class HudCsvData : Data
{
    [CsvColumn]
    public string Name { get; set; }

    //需通过的普通关，0不限
    [CsvColumn]
    public int OpenLevel { get; set; }

    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string OpenSound { get; set; }

    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string CloseSound { get; set; }
}
