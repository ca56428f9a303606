// Pending (owners.md rule): members of other groups' types that the hud group's files use, until they land on main.
// Dropped by the coordinator when the real types land.

public class GameRunningData                            // state
{
    public static GameRunningData Instance = new GameRunningData();
    public static void Save() { }
    public float soundVolume = 1f;
    public float musicVolume = 1f;
}

public static class TransformExtension                  // state (LoadingMaskPanel)
{
    public static UnityEngine.Transform SetChildActive(this UnityEngine.Transform parent, string childName) { return null; }
}
