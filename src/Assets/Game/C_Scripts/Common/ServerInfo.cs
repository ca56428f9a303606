/// <summary>
/// 服务器信息（EventResultWithServerInfo 回调的参数）
/// </summary>
public class ServerInfo
{
}
