using UnityEngine;

/// <summary>
/// 怪物状态参数
/// </summary>
public class StateData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    //14(诱饵)：放出的怪物ID
    [CsvColumn]
    public string Param1 { get; set; }
}
