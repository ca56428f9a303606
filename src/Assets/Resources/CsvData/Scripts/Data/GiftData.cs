/*
 * Gift-pack row: its price, its display texts and up to five reward slots, each with a type and an
 * amount; only the first two slots also carry extra data.
 */
using UnityEngine;

/// <summary>
/// 礼包
/// </summary>
public class GiftData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    //出现时机；VIP礼包为 2100+VIP类型
    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public int BuyID { get; set; }

    [CsvColumn]
    public int PriceGem { get; set; }

    /// <summary>
    /// When read through CsvTable, text columns that are blank or absent still read as
    /// string.Empty, never null.
    /// </summary>
    [CsvColumn]
    public string TalkingDataID { get; set; }

    //商城中显示的样式，0不在商城
    [CsvColumn]
    public int ShopSellPrefabType { get; set; }

    /// <summary>
    /// This is an int, not a bool, so the cell must be a whole number; "true" fails to parse and
    /// leaves 0.
    /// </summary>
    [CsvColumn]
    public int IsActive { get; set; }

    [CsvColumn]
    public string Text1 { get; set; }

    [CsvColumn]
    public string Text2 { get; set; }

    [CsvColumn]
    public string Text3 { get; set; }

    [CsvColumn]
    public string Text4 { get; set; }

    //Item_Type
    [CsvColumn]
    public int Gift1Type { get; set; }

    [CsvColumn]
    public int Gift1ExtraData { get; set; }

    [CsvColumn]
    public int Gift1Amount { get; set; }

    [CsvColumn]
    public int Gift2Type { get; set; }

    [CsvColumn]
    public int Gift2ExtraData { get; set; }

    [CsvColumn]
    public int Gift2Amount { get; set; }

    /// <summary>
    /// Slots 3 to 5 have no ExtraData column, unlike slots 1 and 2.
    /// </summary>
    [CsvColumn]
    public int Gift3Type { get; set; }

    [CsvColumn]
    public int Gift3Amount { get; set; }

    [CsvColumn]
    public int Gift4Type { get; set; }

    [CsvColumn]
    public int Gift4Amount { get; set; }

    [CsvColumn]
    public int Gift5Type { get; set; }

    [CsvColumn]
    public int Gift5Amount { get; set; }

    //VIP每日领取：类型;数量;附加ID
    [CsvColumn]
    public string Gift5Text { get; set; }

    /// <summary>礼包类型码</summary>
    public enum Type_Code
    {
        IAP = 3, //内购礼包（与 Opportunity.Hero 同值：角色礼包都走内购）
    }
}
