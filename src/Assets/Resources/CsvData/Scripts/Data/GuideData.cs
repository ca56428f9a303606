/*
 * One guide step: the conditions that open it, what it shows (dialog, NPCs, highlighted buttons,
 * arrow or finger), the input or script it waits for, and the sounds it plays. Several int
 * triggers use -100 to mean unused, but a blank cell reads as 0 rather than -100, so an empty
 * LevelSelect or LevelStart cell names level 0. A blank TimeScale cell likewise reads as 0, which
 * is the value marked for pausing.
 */
using UnityEngine;

/// <summary>
/// 新手指引：同 ZoneId 的行按 Id 顺序播放
/// </summary>
public class GuideData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int ZoneId { get; set; }

    //1：播到此步即记为完成
    [CsvColumn]
    public int SaveFlag { get; set; }

    //关卡地图中 CurrLevel 为此值时开启，-100不用
    [CsvColumn]
    public int LevelSelect { get; set; }

    //玩家等级达到时开启，0不用
    [CsvColumn]
    public int LevelSelectHeroLevel { get; set; }

    //进入此关卡战斗时开启，-100不用
    [CsvColumn]
    public int LevelStart { get; set; }

    //指引结束时完成战斗，-100不用
    [CsvColumn]
    public int LevelEnd { get; set; }

    //此关卡中角色走到 BattleHeroPos 时开启，-100不用
    [CsvColumn]
    public int OnlyInBattleLevel { get; set; }

    [CsvColumn]
    public float BattleHeroPos { get; set; }

    //-1角色待命 1恢复
    [CsvColumn]
    public int BattleHeroState { get; set; }

    //结束后开启的指引Zone
    [CsvColumn]
    public int LinkNextGuide { get; set; }

    [CsvColumn]
    public int ReturnBattleGuideId { get; set; }

    [CsvColumn]
    public string Text { get; set; }

    [CsvColumn]
    public string DialogType { get; set; }

    [CsvColumn]
    public string NPCName { get; set; }

    [CsvColumn]
    public string NPCGameObject { get; set; }

    [CsvColumn]
    public string NPC2GameObject { get; set; }

    /// <summary>
    /// Float cells use a dot as the decimal separator whatever the device culture is.
    /// </summary>
    [CsvColumn]
    public float NPCPositionX { get; set; }

    [CsvColumn]
    public float NPCPositionY { get; set; }

    //要高亮的按钮，逗号分隔
    [CsvColumn]
    public string CopyButton { get; set; }

    [CsvColumn]
    public bool SrcButtonTouch { get; set; }

    //点屏幕继续
    [CsvColumn]
    public bool TouchScreen { get; set; }

    [CsvColumn]
    public float TouchScreenDelayTime { get; set; }

    [CsvColumn]
    public float StartDelayTime { get; set; }

    //0暂停
    [CsvColumn]
    public float TimeScale { get; set; }

    [CsvColumn]
    public bool ShowArrow { get; set; }

    [CsvColumn]
    public bool ShowFinger { get; set; }

    [CsvColumn]
    public bool UseButtonPos { get; set; }

    [CsvColumn]
    public float ShowArrowOffsetX { get; set; }

    [CsvColumn]
    public float ShowArrowOffsetY { get; set; }

    [CsvColumn]
    public float ArrowEulerAngles { get; set; }

    //等待的输入轴，逗号分隔
    [CsvColumn]
    public string SimInput { get; set; }

    //类.方法:参数
    [CsvColumn]
    public string ClientScript { get; set; }

    [CsvColumn]
    public float RunScriptDelay { get; set; }

    [CsvColumn]
    public int RunScriptEnd { get; set; }

    [CsvColumn]
    public string ClientScriptEnd { get; set; }

    //逗号分隔
    [CsvColumn]
    public string GuideCharacterId { get; set; }

    [CsvColumn]
    public int GuideCameraId { get; set; }

    /// <summary>
    /// Stored as "Sound/" plus the cell without its extension, so "bgm/guide.mp3" becomes
    /// "Sound/bgm/guide"; a blank cell stays empty and gets no prefix.
    /// </summary>
    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string MusicPath { get; set; }

    /// <summary>
    /// Uses the same path handling as MusicPath.
    /// </summary>
    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string SoundPath { get; set; }

    /// <summary>指引区（ZoneId）：只有代码直接打开的才列出</summary>
    public enum Zone
    {
        购买武器皮肤燕无伤引导标题6 = 403,
    }
}
