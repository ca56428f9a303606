// Pending declarations for the state group (issue 5): the members of other groups' types (and of
// first-commit classes still outside the build) that GameRunningData / Util / FragmentUtils call.
// Signatures only, trivial bodies. The coordinator drops each one when the real type lands.
using System.Collections.Generic;
using UnityEngine;

// first-commit classes not yet in the build
public class GuideUIControler : BaseWin { public bool StartGuideZoneByID(int ZoneID) { return false; } public GuideData currGuide; public static bool IsGuideProcess() { return false; } }
public class HeroAnimShow : MonoBehaviour { public void Init(bool autoRandom) { } }
public class HeroControler
{
    public static HeroControler Instance = new HeroControler();
    public List<HeroData> GetAllHeroDataShouldShow(int _heroType = 100) { return new List<HeroData>(); }
    // start group (issue 7): what the main hub and SimpleDialog call
    public List<HeroData> GetAllBuyHeroData(int _heroType = 100) { return new List<HeroData>(); }
    public bool GetPrompt_Level(int _heroType = 100) { return false; }
    public bool GetPrompt_Star(int _heroType = 100) { return false; }
    public bool HeroStarPrompt(int heroId) { return false; }
    public bool HeroLevelPrompt(int heroId) { return false; }
    public bool HeroWeaponLevelPrompt(int heroId) { return false; }
    public bool HeroWeaponStarPrompt(int heroId) { return false; }
    public int GetCurFinalOverall(HeroData heroData) { return 0; }
    public enum TeamPos { TeamLeader = 1, Teammate = 0, NotInTeam = -1 }
}
public class PartnerControler { public static PartnerControler Instance; public void AddNewPartner(int heroId) { } }
