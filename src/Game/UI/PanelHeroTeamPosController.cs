/*
 * Edits a working copy of the saved battle team so the chosen hero can be placed as leader or
 * teammate, and saves it on request. InitUI copies the team and draws it. Each click goes through
 * ChangePos, which moves, swaps or removes the hero and redraws. OnClickSave writes the copy back
 * only when a leader is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 队伍配装：把选中的英雄放到队长（出战）或队友的位置，保存后战斗中使用
/// </summary>
public class PanelHeroTeamPosController : BaseWin
{
    public Transform leaderPos;//队长位置 子节点 Name Selected
    public Transform teammatePos;//队友位置

    HeroData _heroData;
    Dictionary<int, BattleHeroData> _team;

    public void InitUI(HeroData heroData)
    {
        _heroData = heroData;
        // The dictionary copy lets the player change positions freely. Closing without saving
        // leaves GameRunningData's team unchanged.
        _team = new Dictionary<int, BattleHeroData>(GameRunningData.Instance.BattleHeroTeam);
        RefreshUI();
    }

    void RefreshUI()
    {
        RefreshPos(leaderPos, HeroControler.TeamPos.TeamLeader);
        RefreshPos(teammatePos, HeroControler.TeamPos.Teammate);
    }

    void RefreshPos(Transform posRoot, HeroControler.TeamPos pos)
    {
        BattleHeroData data = GetPos(pos);
        posRoot.Find("Name").GetComponent<UILabel>().text = data == null ? string.Empty : DataManager.GetBaseHeroData(data.HeroId).Name;
        // The Selected marker shows at the slot whose hero counts as the chosen hero under
        // Util.GetOriginalIDEqual.
        posRoot.Find("Selected").gameObject.SetActive(data != null && Util.GetOriginalIDEqual(data.HeroId, _heroData.Id));
    }

    BattleHeroData GetPos(HeroControler.TeamPos pos)
    {
        BattleHeroData data;
        _team.TryGetValue((int)pos, out data);
        return data;
    }

    void SetPos(HeroControler.TeamPos pos, BattleHeroData data)
    {
        // An empty slot is removed from the dictionary instead of being stored as null, so
        // TryGetValue reports it as empty.
        if (data == null)
            _team.Remove((int)pos);
        else
            _team[(int)pos] = data;
    }

    public void OnClickLeader()
    {
        ChangePos(HeroControler.TeamPos.TeamLeader);
    }

    public void OnClickTeammate()
    {
        ChangePos(HeroControler.TeamPos.Teammate);
    }

    //选中的英雄换到 pos；已在 pos 上则离开队伍；原来在另一个位置则与 pos 上的英雄对调
    void ChangePos(HeroControler.TeamPos pos)
    {
        // There are only two slots, so the other slot is simply the one not clicked.
        HeroControler.TeamPos other = pos == HeroControler.TeamPos.TeamLeader ? HeroControler.TeamPos.Teammate : HeroControler.TeamPos.TeamLeader;
        BattleHeroData posData = GetPos(pos);
        BattleHeroData otherData = GetPos(other);
        // Clicking the slot the chosen hero already holds takes the hero out of the team and plays
        // the off sound.
        if (posData != null && Util.GetOriginalIDEqual(posData.HeroId, _heroData.Id))
        {
            SetPos(pos, null);
            AudioManager.PlaySound(AudioManager.CharacterOffFilePath, 0.1f);
        }
        else
        {
            // If the chosen hero is in the other slot, the two entries swap. For example, with
            // leader A and teammate B, choosing B and clicking leader gives leader B and teammate
            // A.
            if (otherData != null && Util.GetOriginalIDEqual(otherData.HeroId, _heroData.Id))
            {
                SetPos(other, posData);
                SetPos(pos, otherData);
            }
            else
            {
                // A hero not yet in the team replaces whoever holds the slot. They get a new entry
                // with the favorite weapon in the first of three weapon slots, and the other two
                // are empty.
                SetPos(pos, new BattleHeroData()
                {
                    HeroId = _heroData.Id,
                    Weapons = new BattleWeapon[3] { new BattleWeapon() { WeaponId = _heroData.FavoriteWeaponID }, null, null },
                });
            }
            AudioManager.PlaySound(AudioManager.CharacterOnFilePath, 0.1f);
            AudioManager.PlaySound(_heroData.SetBattleSound, 0.1f);
        }
        RefreshUI();
    }

    public void OnClickSave()
    {
        // A team without a leader cannot be saved, so the player only sees a tip and the copy
        // stays unsaved.
        if (GetPos(HeroControler.TeamPos.TeamLeader) == null)
        {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.ChangeTeamPosTip1);
            return;
        }
        // The working dictionary itself becomes the saved team. The two broadcasts then let other
        // screens redraw positions and play experience.
        GameRunningData.Instance.BattleHeroTeam = _team;
        GameRunningData.Save();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TEAM_POS.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
        CloseOwn();
        (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.SaveTeamPosSucc);
    }
}
