/*
 * Builds one zone of the level map, once per component lifetime. The zone sits 666 units along x
 * for each zone number. Each level gets a pooled target, chosen by objective type, that is
 * initialised as a StreetItem. Consecutive levels are joined by an arrow, and a background is
 * chosen by zone parity and difficulty. ScrallToThis springs the enclosing panel so the zone sits
 * at the panel origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZoneItem : MonoBehaviour
{
    public int ZoneID = 0;
    public bool isInit;

    void Awake()
    {
        isInit = false;
    }

    public void Init(int _ZoneID, List<LevelData> _levels, Level_Type levelType)//区域级ZoneData
    {
        // isInit is cleared in Awake and set at the end, so later calls keep the first build.
        if (isInit)
        {
            return;
        }
        ZoneID = _ZoneID;
        name = ZoneID.ToString();
        transform.DestroyAllChild();
        // Zone 1 sits at x = 0 and zone 3 at x = 1332.
        transform.localPosition = new Vector3(666 * (ZoneID - 1), 0, 0);
        Vector3 beginVect = Vector3.zero;//连接用，前一个点位
        foreach (LevelData data in _levels)
        {
            string targetPath =  PoolManager.Map_TargetEffectFilePath + "_" + data.QuestObjectiveType;
            Transform map_Target = PoolManager.Instance.BorrowResource(targetPath).transform;
            map_Target.name = data.Id.ToString();
            transform.AttachChild(map_Target, true);
            map_Target.localPosition = new Vector3(data.StreetLocX, data.StreetLocY);
            map_Target.GetComponent<StreetItem>().Init(data.Id);

            // A zero vector means no previous level, so a level placed at (0,0) would also get no
            // arrow from the next one.
            if (!beginVect.Equals(Vector3.zero))//大于一个关卡，出连线
            {
                //连线
                Transform jiantou = PoolManager.Instance.BorrowResource(PoolManager.JianTouFilePath).transform;
                map_Target.AttachChild(jiantou, true);

                // Half of the step from the current target to the previous one, in the current
                // target's space, puts the arrow midway between them. For previous (100,0) and
                // current (300,0), the vector is (-100,0), atan2 gives 180° and the angle becomes
                // 0, pointing toward the current level.
                Vector3 centerVector = (beginVect - new Vector3(data.StreetLocX, data.StreetLocY)) / 2;
                jiantou.localPosition = centerVector;
                float angle = Mathf.Atan2(centerVector.y, centerVector.x) * Mathf.Rad2Deg - 180;
                jiantou.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }

            beginVect = new Vector3(data.StreetLocX, data.StreetLocY);
        }

        // Odd zones use background 1 and even zones background 0, with the mapHard set for hard
        // levels.
        string path = "Prefab/Scene/Map/map" + (_ZoneID % 2);

        if (levelType == Level_Type.Level_hard)
        {
            path = "Prefab/Scene/Map/mapHard" + (_ZoneID % 2);
        }

        ResourceCacheManager.FusionResource res = PoolManager.Instance.BorrowResource(path);
        Transform zonePrefab = res.transform;
        transform.AttachChild(zonePrefab, true);
        zonePrefab.localPosition = Vector3.zero;
        isInit = true;
    }

    public void ScrallToThis()
    {
        UIPanel panel = Util.GetPanel(gameObject);
        // Negates the zone's x so the panel moves it to the origin, with a spring strength of 6.
        if (panel != null)
            SpringPanel.Begin(panel.cachedGameObject, new Vector3(transform.localPosition.x * -1f, 0f, 0f), 6f);
    }
}
