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
        "Battle: BattleScene, BattleUIController, CameraManager, Combo, BattleGo, AutoButton",
    };

    /// <summary>Resources path (a prefix when it ends in '/') → the scripts on the prefab's root.</summary>
    static readonly string[] Prefabs =
    {
        "Hud/PanelLoading: HudBase HudType=PanelLoading, Loading",
        "Hud/GiftBanJia: HudBase HudType=GiftBanJia, Gift",
        "Hud/GiftVip: HudBase HudType=GiftVip, Gift",
        "Hud/GiftZunXiang: HudBase HudType=GiftZunXiang, Gift",
        "Hud/PanelGuide: HudBase HudType=PanelGuide LevelType=Default, GuideUIControler",
        "Hud/PanelBattleStats: HudBase HudType=PanelBattleStats, BattleStatsPanelController",
        "Hud/PausePanel: HudBase HudType=PausePanel LevelType=DialogUI, BattlePausePanelController",
        "Prefab/Hero/: Hero",
        "Prefab/Zombie/: Zombie",
        "Prefab/Zombie/LifeBar/: LifeBar",
        "Prefab/Weapon/: Weapon_Hero",
        "Prefab/Weapon/Dao/: Weapon_Dagger",
        "Prefab/WeaponIcon/: Weapon_Hero",
        "Prefab/Bullet/: Bullet, Weapon_ColliderForBullet",
        "Prefab/Loot/Gold: Loot_Gold",
        "Prefab/Loot/Gem: Loot_Gem",
        "Prefab/Loot/Random: Loot_Random",
        "Prefab/Loot/Weapon_Slayer: Loot_Weapon weaponId=29",
        "Prefab/Effect/: ",
        "Prefab/Effect/NewDamageText: NewDamageText",
        "Prefab/Effect/ResurrectionFighter: ResurrectionFighter",
        "Prefab/Weapons/GunHit/: ",
        "Prefab/UI/HeroHead/: ",
        "Prefab/UI/WinLight: PlayOnceAnimation",
        "Prefab/UI/GJJB: PlayOnceAnimation",
        "Prefab/UI/CompleteAircraft: ",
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
