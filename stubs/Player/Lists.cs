// Stand-in for the Unity player: its scene list and prefab list, the only scene and prefab content.
// An entry names the scripts on the root ("A, B"), then, after ';', children that an inspector would have
// wired: "Child/Path: Script field=value ...". Objects built from them are placeholders (see Placeholders).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Lists
{
    /// <summary>Scene name → the scripts on its root objects, one root object each, named after the script.</summary>
    static readonly string[] Scenes =
    {
        "MainMenu: MainmenuUIControler",
        "Level: GameUIControler",
        "Battle: BattleScene, BattleUIController",
    };

    /// <summary>Resources path (a prefix when it ends in '/') → the scripts on the prefab's root.</summary>
    static readonly string[] Prefabs =
    {
        "Hud/PanelLoading: Loading, HudBase LevelType=DialogUI HudType=PanelLoading",
        "Hud/PanelSimpleDialog: SimpleDialog, HudBase LevelType=DialogUI HudType=PanelSimpleDialog, PlayAllTweenerWhenEnable",
        "Hud/SimpleDialogItem/: UILabel",
        "Hud/PanelDialog: DialogUIControl, HudBase LevelType=DialogUI HudType=PanelDialog; OtherTransform/Copyright: DialogBean; OtherTransform/Connect_Fail: DialogBean; OtherTransform/Connect_Fail/root/Ok: UIButton; OtherTransform/Connect_Fail/root/Label: UILabel; OtherTransform/EditName: EditNameDialogBean; OtherTransform/RedeemCode: RedeemCodeDialogBean; OtherTransform/About: DialogBean, AboutController; OtherTransform/Help: DialogBean; OtherTransform/ShowInherit: DialogInherit; OtherTransform/ShowInherit/root/WeaponItem1: WeaponItemScript_PanelHero; OtherTransform/ShowInherit/root/WeaponItem2: WeaponItemScript_PanelHero; OtherTransform/ShowInherit/root/Text2: UILabel",
        "Hud/Level_PanelMain: LevelMainUIController, HudBase HudType=Level_PanelMain; BtnMap: HudButton hudType=PanelMap lastHud=Level_PanelMain; BtnTJL: HudButton hudType=PanelTJL lastHud=Level_PanelMain; BtnEndless: HudButton hudType=PanelEndLess lastHud=Level_PanelMain; BtnEndless/m_EndlessPrompt; BtnSlot: HudButton hudType=PanelSlot lastHud=Level_PanelMain; BtnSlot/m_SlotPrompt; BtnReward: HudButton hudType=PanelBig_Wheel lastHud=Level_PanelMain; BtnReward/m_wheelPrompt: UILabel; BtnJueJin: HudButton hudType=PanelJueJin lastHud=Level_PanelMain; BtnJueJin/m_JueJinPromot; BtnMail: HudButton hudType=PanelMail lastHud=Level_PanelMain; BtnMail/m_MailPromot; BtnTask: HudButton hudType=PanelMedal lastHud=Level_PanelMain; BtnTask/m_MedalPrompt; BtnDaily: HudButton hudType=PanelDailyAwards lastHud=Level_PanelMain; BtnDaily/m_DailyPrompt; BtnShop: HudButton hudType=PanelShop lastHud=Level_PanelMain; BtnSet: HudButton hudType=PanelSetting lastHud=Level_PanelMain; BtnComplaint: HudButton hudType=PanelTouSu lastHud=Level_PanelMain; BtnExit: HudButton hudType=PanelExit lastHud=Level_PanelMain; UnLock: MainUnLock; UnLock/type/2/Root; UnLock/type/3/Root; UnLock/type/6/Root; UnLock/type/7/Root",
        "Hud/PanelSetting: SetUIControler, HudBase HudType=PanelSetting; SoundCtrl/ON; SoundCtrl/OFF; MusicCtrl/ON; MusicCtrl/OFF",
        "Hud/PanelTouSu: MainTouSu, HudBase HudType=PanelTouSu; Text1: UILabel; Text2: UILabel; Text3: UILabel; Text4: UILabel; Text5: UILabel",
        "Hud/PanelExit: ExitUIControler, HudBase HudType=PanelExit",
        "Hud/PanelGuide: GuideUIControler, HudBase LevelType=Default HudType=PanelGuide",
        "Prefab/UI/HeroHead/: UI2DSprite",
        "Hud/PanelHero: PanelHeroSelControler, HudBase HudType=PanelHero",
        "Hud/PanelChangeHero: PanelHeroSelControler, HudBase LevelType=DialogUI HudType=PanelChangeHero",
        "Hud/PanelHeroInfo: PanelHeroInfoControler, HudBase LevelType=DialogUI HudType=PanelHeroInfo",
        "Hud/PanelRole: PanelRoleController, HudBase HudType=PanelRole",
        "Hud/PanelTeam: TeamUIControler, HudBase HudType=PanelTeam",
        "Hud/PanelTeamPos: PanelHeroTeamPosController, HudBase LevelType=DialogUI HudType=PanelTeamPos",
        "Hud/PanelBuyRole: PanelBuyRoleController, HudBase LevelType=DialogUI HudType=PanelBuyRole",
        "Hud/PanelGetHero: PanelGetHeroControler, HudBase LevelType=DialogUI HudType=PanelGetHero",
        "Prefab/UI/Shop/HeroIconScrollView: HeroIconScript",
        "Prefab/UI/HeroIcon/: ",
        "Prefab/UI/HeroSlot/: ",
        "Prefab/Hero/: Hero",
        "Hud/PanelWeapon: PanelWeaponSelControler, HudBase HudType=PanelWeapon; allButton: MainButton Group=13 ButtonID=-1; Type1: MainButton Group=13 ButtonID=1; Type2: MainButton Group=13 ButtonID=2; Type3: MainButton Group=13 ButtonID=3",
        "Hud/PanelWeaponInfo: PanelWeaponInfoControler, HudBase LevelType=DialogUI HudType=PanelWeaponInfo",
        "Hud/PanelChangeWeapon: PanelHeroWeaponChangeControler, HudBase LevelType=DialogUI HudType=PanelChangeWeapon",
        "Hud/PanelWeaponInherit: PanelWeaponInheritControler, HudBase LevelType=DialogUI HudType=PanelWeaponInherit",
        "Hud/PanelGetWeapon: PanelGetWeaponControler, HudBase LevelType=DialogUI HudType=PanelGetWeapon; GetWays/0: UIButton; GetWays/1: UIButton; GetWays/2: UIButton",
        "Hud/PanelJueJin: PanelJueJinControler, HudBase HudType=PanelJueJin; JueJin1: MainButton Group=53 ButtonID=1 startsActive=true, JueJinItem; JueJin2: MainButton Group=53 ButtonID=2, JueJinItem; JueJin3: MainButton Group=53 ButtonID=3, JueJinItem",
        "Hud/PanelJueJining: PanelJueJiningControler, HudBase HudType=PanelJueJining",
        "Prefab/UI/Shop/WeaponIconScrollView: WeaponIconScript",
        "Prefab/WeaponIcon/: Weapon_Hero",
    };

    public static void Register()
    {
        Engine.Scenes.Clear();
        Engine.Prefabs.Clear();
        foreach (string entry in Scenes)
        {
            string[] parts = entry.Split(new[] { ':' }, 2);
            string[] scripts = parts[1].Split(',').Select(s => s.Trim()).ToArray();
            Engine.Scenes[parts[0].Trim()] = () =>
            {
                foreach (string script in scripts) AddScripts(new GameObject(script), script);
            };
        }
        foreach (string entry in Prefabs)
        {
            string[] parts = entry.Split(new[] { ':' }, 2);
            string content = parts[1];
            Engine.Prefabs[parts[0].Trim()] = root => Build(root, content);
        }
    }

    static void Build(GameObject root, string content)
    {
        string[] pieces = content.Split(';');
        AddScripts(root, pieces[0]);
        foreach (string piece in pieces.Skip(1))
        {
            string[] parts = piece.Split(new[] { ':' }, 2);
            Transform child = root.transform;
            foreach (string name in parts[0].Trim().Split('/'))
                child = child.Find(name);
            AddScripts(child.gameObject, parts.Length > 1 ? parts[1] : "");
        }
    }

    /// <summary>Adds "Script field=value ..., Script2" to an object.</summary>
    static void AddScripts(GameObject go, string scripts)
    {
        foreach (string script in scripts.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
        {
            string[] words = script.Split(' ');
            Type type = Type.GetType(words[0] + ", Assembly-CSharp");
            if (type == null)
            {
                Debug.LogError("Player lists: no script " + words[0] + " in this build");
                continue;
            }
            Component c = go.GetComponents(type).FirstOrDefault() ?? go.AddComponent(type);
            foreach (string assignment in words.Skip(1))
            {
                string[] kv = assignment.Split('=');
                FieldInfo f = type.GetField(kv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : System.Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
