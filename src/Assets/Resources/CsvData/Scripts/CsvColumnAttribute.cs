/*
 * Marks a property as a CSV column; HeaderName, PathPrefix and IsResource can be set as named
 * arguments on the attribute.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Property)]
public class CsvColumnAttribute : System.Attribute
{
    /// <summary>
    /// Csv文件的列表头
    /// </summary>
    public string HeaderName { get; set; }

    /// <summary>
    /// 路径前缀
    /// </summary>
    public string PathPrefix { get; set; }

    public bool IsResource { get; set; }

    /// <summary>
    /// This parameterless constructor is what lets a bare [CsvColumn] compile.
    /// </summary>
    public CsvColumnAttribute()
    {
    }
}
