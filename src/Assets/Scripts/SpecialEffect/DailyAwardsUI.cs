/*
 * Fills one daily-reward cell by matching its children by name. Init picks the record for the
 * current day of a VIP tier unless one is passed in. It shows the received mark, the current-day
 * highlight, the count, the title, the item slot, the name and the quality. When a controller is
 * given and this cell is the current day, ScrollToThis springs the scroll panel two levels up so
 * that the cell is in view.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyAwardsUI : MonoBehaviour
{
    public Sprite SpQuailty1;
    public Sprite SpQuailty2;

    public void Init(DailyAwardsData _slotData = null, DailyAwardsUIControler _DailyAwardsUIControler = null, int _vipId = 0)
    {
        // currDay is compared with each record's day number to mark past days as received and to
        // highlight today.
        int currDay = DailyAwardsControler.Instance.CurrDay(_vipId);

        if (_slotData == null && _DailyAwardsUIControler == null)
        {
            // When no record or controller is passed, the received flag for this VIP tier is
            // loaded. A missing entry is stored as false and saved at once.
            Dictionary<int, bool> daily_awards = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
            if (daily_awards == null)
                daily_awards = new Dictionary<int, bool>();
            bool hasReceived;
            if (!daily_awards.TryGetValue(_vipId, out hasReceived))
            {
                daily_awards[_vipId] = hasReceived;
                GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), daily_awards);
            }
            foreach (var item in DataManager.DailyAwardsDatas.Objects)
            {
                // Record Ids encode tier*100 + day. Day 30 is matched as index 0, because (30 %
                // 100) % 30 is 0. With tier 2 and currDay 5, record 205 matches. If several
                // records match, the last one wins.
                int currIndex = currDay == 30 ? 0 : currDay;
                if (item.Id / 100 == _vipId && (item.Id % 100) % 30 == currIndex)
                {
                    _slotData = item;
                }
            }


        }
        // The code below reads _slotData, so either a record must be passed in or the search above
        // must find one.
        int day = (_slotData.Id % 100);
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject childGo = transform.GetChild(i).gameObject;
            if (childGo.name.Equals("Get"))
            {
                // The received mark appears only in controller-driven lists and only on days
                // before currDay.
                childGo.SetActive(_DailyAwardsUIControler != null && currDay > day);
                continue;
            }
            if (childGo.name.Equals("CurrDay"))
            {
                if (_DailyAwardsUIControler != null && currDay == day)
                {
                    childGo.SetActive(true);
                    ScrollToThis();
                }
                else
                {
                    childGo.SetActive(false);
                }
                // Quality 2 gets the second sprite, and every other quality gets the first.
                childGo.GetComponent<UI2DSprite>().sprite2D = (_slotData.Quality == 2 ? SpQuailty2 : SpQuailty1);
                continue;
            }
            if (childGo.name.Equals("Count"))
            {
                if (_slotData.Type == (int)Item_Type.CharacterFragment || _slotData.Type == (int)Item_Type.WeaponFragment)
                {
                    childGo.GetComponent<UILabel>().text = "碎片x" + _slotData.Amount;
                }
                else
                {
                    childGo.GetComponent<UILabel>().text = string.Empty;
                }
                continue;
            }
            if (childGo.name.Equals("Text"))
            {
                childGo.GetComponent<UILabel>().text = string.Format( GlobalText.DailyAwardsTitle, day);
                continue;
            }
            if (childGo.name.Equals("DayItem"))
            {
                DailyAwardsItem _dailyAwardsItem = new DailyAwardsItem(_slotData);
                // The item slot is laid out at height 0 inside this child.
                _dailyAwardsItem.InitUI(childGo.transform, transform, 0);
                continue;
            }
            if (childGo.name.Equals("Name"))
            {
                childGo.GetComponent<UILabel>().text = _slotData.Text;
                continue;
            }
            if (childGo.name.Equals("Quality"))
            {
                childGo.transform.SetChildActive(_slotData.Quality.ToString());
                continue;
            }
        }
    }

    public void ScrollToThis()
    {
        // The panel is expected on this cell's grandparent, and nothing scrolls if it has none.
        UIPanel _panel = transform.parent.parent.GetComponent<UIPanel>();
        if (_panel != null)
        {
            UIScrollView sv = _panel.GetComponent<UIScrollView>();
            // Negating the cell's position in panel space gives the panel offset that brings the
            // cell to the panel origin. Axes the scroll view cannot move keep the panel's current
            // position.
            Vector3 constraint = -_panel.cachedTransform.InverseTransformPoint(transform.position);
            if (!sv.canMoveHorizontally) constraint.x = _panel.cachedTransform.localPosition.x;
            if (!sv.canMoveVertically) constraint.y = _panel.cachedTransform.localPosition.y;
            const float losingOffset = 18;
            // The vertical target is clamped to the range -18 to 588 before the spring starts.
            if (constraint.y < -losingOffset)
            {
                constraint.y = -losingOffset;
            }
            if (constraint.y > 588)
            {
                constraint.y = 588;
            }
            // The panel springs toward the target with strength 6 rather than jumping there.
            SpringPanel.Begin(_panel.cachedGameObject, constraint, 6f);
        }
    }
}
