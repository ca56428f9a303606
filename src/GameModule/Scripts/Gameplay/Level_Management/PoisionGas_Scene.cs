/*
 * Each frame it mirrors the scene's poison gas IsActive state onto the gas visual.
 */
using UnityEngine;

/// <summary>
/// 场景里的毒气画面：毒气涌上来时显示
/// </summary>
public class PoisionGas_Scene : MonoBehaviour
{
    public GameObject gas;

    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        bool show = scene != null && scene.scenePoisonGas != null && scene.scenePoisonGas.IsActive;
        // SetActive is only called when the state differs.
        if (gas.activeSelf != show)
            gas.SetActive(show);
    }
}
