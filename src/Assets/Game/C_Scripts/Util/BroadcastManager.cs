namespace Broadcast
{
    #region 委托
    /// <summary>
    /// 委托, 无参数类型
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// 委托, 一个参数
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="arg1"></param>
    public delegate void Callback<T>(T arg1);

    /// <summary>
    /// 委托, 2个参数类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    public delegate void Callback<T, U>(T arg1, U arg2);

    public delegate void Callback<T, U, W>(T arg1, U arg2, W arg3);
    #endregion
}
