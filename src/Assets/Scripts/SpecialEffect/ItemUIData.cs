/*
 * Holds a reward's type, extra data, amount and display fields. Its virtual InitUI attaches an
 * item view under a parent at a vertical offset, and subclasses may override that.
 */
using UnityEngine;

/// <summary>
/// 一个奖励物品（类型、ID、数量）及它的 UI
/// </summary>
[System.Serializable]
public class ItemUIData
{
    public Item_Type Type;
    public int ExtraData;
    public int Num;
    public int Quality;
    public float Probability;
    public string Text;

    /// <summary>
    /// A slot reward maps its Type, ExtraData and Amount. Quality and probability are 0, and the
    /// text is empty.
    /// </summary>
    public ItemUIData(SlotData s)
        : this((Item_Type)s.Type, s.ExtraData, s.Amount, 0, 0, string.Empty)
    {
    }

    public ItemUIData(Item_Type type, int extraData, int num, int quality, float probability, string text)
    {
        Type = type;
        ExtraData = extraData;
        Num = num;
        Quality = quality;
        Probability = probability;
        Text = text;
    }

    /// <summary> 把物品 UI 放到 parent 下第 pos 的位置 </summary>
    public virtual Transform InitUI(Transform item_Transform, Transform parent, int pos)
    {
        parent.AttachChild(item_Transform);
        item_Transform.localPosition = new Vector3(0, pos, 0);
        return item_Transform;
    }
}
