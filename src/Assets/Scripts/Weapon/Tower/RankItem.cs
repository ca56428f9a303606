/*
 * Fills the rank, name and score labels of one leaderboard row from a RankBean. A non-positive
 * rank shows "..." and blank fields.
 */
using UnityEngine;

/// <summary>
/// 排行榜的一行：名次、名字、分数；名次为0的是省略行（…）
/// </summary>
public class RankItem : MonoBehaviour
{
    public UILabel m_Rank;
    public UILabel m_Name;
    public UILabel m_Score;

    public void InitData(RankBean rankBean)
    {
        // Entries built without a rank, whose _id defaults to 0, render as the ellipsis row.
        if (rankBean._id <= 0)
        {
            m_Rank.text = "...";
            m_Name.text = string.Empty;
            m_Score.text = string.Empty;
            return;
        }
        m_Rank.text = rankBean._id.ToString();
        m_Name.text = rankBean._uname;
        m_Score.text = rankBean._score.ToString();
    }
}
