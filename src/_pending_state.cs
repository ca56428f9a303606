// Pending declarations for the state group (issue 5): the members of other groups' types (and of
// first-commit classes still outside the build) that GameRunningData / Util / FragmentUtils call.
// Signatures only, trivial bodies. The coordinator drops each one when the real type lands.
using System.Collections.Generic;
using UnityEngine;

// first-commit classes not yet in the build
public class SimpleDialog : BaseWin { public void ShowItem(Item_Type type, int ExtraData, int Num) { } public void ShowTips(string tips) { } }
public class GuideUIControler : BaseWin { public bool StartGuideZoneByID(int ZoneID) { return false; } public GuideData currGuide; public static bool IsGuideProcess() { return false; } }
public class HeroAnimShow : MonoBehaviour { public void Init(bool autoRandom) { } }
public class HeroControler
{
    public static HeroControler Instance = new HeroControler();
    public List<HeroData> GetAllHeroDataShouldShow(int _heroType = 100) { return new List<HeroData>(); }
    public enum TeamPos { TeamLeader = 1, Teammate = 0, NotInTeam = -1 }
}
public class PartnerControler { public static PartnerControler Instance; public void AddNewPartner(int heroId) { } }
