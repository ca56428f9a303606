using UnityEngine;
using Broadcast;
using System;

public class CharacterData : Data
{
    public CharacterData()
    {
    }

    //身体模型ID
    [CsvColumn]
    public int Id { get; set; }

    //身体模型Name
    [CsvColumn]
    public string Name { get; set; }

    //身体模型类别
    [CsvColumn]
    public int Type { get; set; }

    //打击方式（-1普攻;0冰冻-是否需要给英雄清除冰冻;1电击眩晕;2重击击退）
    [CsvColumn]
    public int DefenceType { get; set; }

    //受击声音
    [CsvColumn]
    public string HurtSoundPath { get; set; }

    //攻击声音
    [CsvColumn]
    public string AttackSoundPath { get; set; }

    //死亡声音
    [CsvColumn]
    public string DieSoundPath { get; set; }

    //静止时间
    [CsvColumn]
    public float FreezeTimeScale { get; set; }

    //击退距离
    [CsvColumn]
    public float KnockDistanceScale { get; set; }

    //模型大小
    [CsvColumn]
    public float PrefabScale { get; set; }

    /// <summary>
    /// 各种状态
    /// E_FSM_ZOMBIE = 0          // 这个是啥
    /// E_FSM_ZOMBIE_IDLE = 1               // 站立
    /// E_FSM_ZOMBIE_RUN = 2                // 冲刺跑    已经弃用
    /// E_FSM_ZOMBIE_RUNFAST = 3         
    /// E_FSM_ZOMBIE_ATTACK = 4             // 僵尸攻击
    /// E_FSM_ZOMBIE_DEATH = 5              // 死亡
    /// E_FSM_ZOMBIE_SKILL = 6              //技能 
    /// E_FSM_ZOMBIE_JUMP = 7               //跳
    /// E_FSM_ZOMBIE_JUMPATTACK = 8         // 跳跃攻击
    /// E_FSM_ZOMBIE_FLINCH = 9             // 受击
    /// E_FSM_ZOMBIE_FLINCH2 = 10           // 只有大文件受击
    /// E_FSM_ZOMBIE_EXIT_BIRTHPLACE = 11   //爬出
    /// E_FSM_ZOMBIE_ATTACK2 = 12           // 攻击任务模式专用
    /// E_FSM_ZOMBIE_BULLET = 13            //子弹
    ///  E_FSM_ZOMBIE_DECOY = 14            //诱饵
    /// 
    /// </summary>
    [CsvColumn]
    public string StateId { get; set; }

    /// <summary>
    /// 触发器
    /// 
    /// E_TRIGGER_IDLE = 1;
    /// E_TRIGGER_BACKATTACK = 2;
    /// E_TRIGGER_CLOSEATTACK = 3;
    /// E_TRIGGER_EXITBIRTHPLACE = 4;
    /// E_TRIGGER_JUMP = 5;
    /// E_TRIGGER_JUMPATTACK = 6;
    /// E_TRIGGER_RUN = 7;
    /// E_TRIGGER_RUNFAST = 8;
    /// E_TRIGGER_ZOMBIEDEATH = 9;
    /// E_TRIGGER_ATTACK2 = 10;
    /// E_TRIGGER_ZOMBIEFLINCH = 11;
    /// E_TRIGGER_BULLET = 12;
    /// E_TRIGGER_DECOY = 13;
    /// 
    /// </summary>

    [CsvColumn]
    public string StateTriggers { get; set; }

}
