/*
 * A prefab to preload for a scene, whether to destroy it on scene change, and minimum level gates.
 */
using UnityEngine;

/// <summary>
/// 场景预加载的预制
/// </summary>
public class Preload : Data
{
    [CsvColumn]
    public string SceneName { get; set; }

    /// <summary>
    /// The extension is removed, but no prefix is added.
    /// </summary>
    [CsvColumn(IsResource = true)]
    public string PrefabPath { get; set; }

    [CsvColumn]
    public bool DestroyWhenSceneChange { get; set; }

    //-100不限
    [CsvColumn]
    public int MinOpenLevel { get; set; }

    //0不限
    [CsvColumn]
    public int MinOpenHeroLevel { get; set; }
}
