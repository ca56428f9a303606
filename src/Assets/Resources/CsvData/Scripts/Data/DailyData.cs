using UnityEngine;

/// <summary>
/// 每日任务
/// </summary>
public class DailyData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    //DailyData_Type
    [CsvColumn]
    public int Category { get; set; }

    [CsvColumn]
    public int Target { get; set; }

    [CsvColumn]
    public int OpenLevel { get; set; }

    public int Progress { get; set; }
}
