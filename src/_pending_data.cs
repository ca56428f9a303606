// Pending (data group): members of the state group's types, until they land on main.
public static class Util
{
    public static int GetOriginalID(int id) { return id >= 100 ? id / 100 : id; }
}

public static class FragmentUtils
{
    public static int GetFragmentBaseID(int id) { return id / 100; }
}
