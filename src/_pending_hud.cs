// Pending (owners.md rule): members of other groups' types that the hud group's files use, until they land on main.
// Dropped by the coordinator when the real types land.
using UnityEngine;

public class Data { }                                   // data
public class HudCsvData : Data                          // data
{
    public int OpenLevel { get; set; }
    public string OpenSound { get; set; }
    public string CloseSound { get; set; }
}
public class _PendingHudTable { public HudCsvData GetObject(string key) { return null; } }
public static class DataManager { public static _PendingHudTable HudCsvDatas = new _PendingHudTable(); }   // data

public class ServerInfo { }                             // server

public class GameRunningData                            // state
{
    public static GameRunningData Instance = new GameRunningData();
    public static void Save() { }
    public float soundVolume = 1f;
    public float musicVolume = 1f;
}
