// Pending declarations for the state group (issue 5): the members of other groups' types (and of
// first-commit classes still outside the build) that GameRunningData / Util / FragmentUtils call.
// Signatures only, trivial bodies. The coordinator drops each one when the real type lands.
using System.Collections.Generic;
using UnityEngine;

// hud
public class BaseWin : MonoBehaviour { }
public class HudBase { public BaseWin BaseWin; }
public class HudManager
{
    public static HudManager Instance = new HudManager();
    public HudBase OpenHud(HudType type, bool closeOther = false, HudType backHud = HudType.None, bool b = false) { return null; }
}
public class AudioManager
{
    public static string GoldAddFilePath;
    public static string GainGemsFilePath;
    public static void PlaySound(string path, float delay = 0f, float volume = 1f) { }
}
namespace Broadcast
{
    public class BroadcastMsg
    {
        public static BroadcastMsg Instance = new BroadcastMsg();
        public void Broadcast(string msg) { }
    }
}


// first-commit classes not yet in the build
public class SimpleDialog : BaseWin { public void ShowItem(Item_Type type, int ExtraData, int Num) { } }
public class GuideUIControler : BaseWin { public bool StartGuideZoneByID(int ZoneID) { return false; } }
public class PoolManager { public static PoolManager Instance; public GameObject BorrowResource(string path) { return null; } }
public class HeroAnimShow : MonoBehaviour { public void Init(bool autoRandom) { } }
public class HeroControler
{
    public static HeroControler Instance = new HeroControler();
    public List<HeroData> GetAllHeroDataShouldShow(int _heroType = 100) { return new List<HeroData>(); }
    public enum TeamPos { TeamLeader = 1, Teammate = 0, NotInTeam = -1 }
}
public class PartnerControler { public static PartnerControler Instance; public void AddNewPartner(int heroId) { } }
