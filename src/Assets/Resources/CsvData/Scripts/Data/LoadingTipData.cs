/*
 * One loading-screen tip text with its Id.
 */
using UnityEngine;

/// <summary>
/// 载入界面提示
/// </summary>
public class LoadingTipData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Tip { get; set; }
}
