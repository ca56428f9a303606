/// <summary>
/// 特定功能（QYSpecificFunction 的位）的开关，由配置服务器下发；未连接时没有打开的功能
/// </summary>
public class SpecificFunction
{
    private static SpecificFunction m_pIns = new SpecificFunction();
    public static SpecificFunction Instance
    {
        get { return m_pIns; }
    }

    /// <summary>
    /// Bit mask of enabled functions; with its initial 0, every non-zero flag reads false.
    /// </summary>
    private int functions = 0;

    public bool getSpecificFunction(QYSpecificFunction _func)
    {
        // Every bit of _func must be set. Example: mask 0b0110 gives true for 0b0010 and false for
        // 0b0011.
        return (functions & (int)_func) == (int)_func;
    }
}
