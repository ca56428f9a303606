using UnityEngine;

/// <summary>
/// CSV表中一行数据的基类，DataManager 按 [CsvColumn] 属性逐列填充
/// </summary>
public class Data
{
    /// <summary>
    /// 检查这一行数据（CheckData 逐行调用），默认没有规则
    /// </summary>
    public virtual bool Check()
    {
        return true;
    }
}
