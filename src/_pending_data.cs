// data 组用到、别组尚未提交的成员（签名与最简实现）；对应类型进入 main 后由协调者删除本文件
namespace Broadcast { }

public class ServerInfo { }

public static class Util
{
    public static int GetOriginalID(int id) { return id >= 100 ? id / 100 : id; }
}

public static class FragmentUtils
{
    public static int GetFragmentBaseID(int id) { return id / 100; }
}
