/*
 * Shop shelf item: its display prefab and position, its prices in gold, gems or money or a
 * purchase ID, and up to two reward slots, each with its own text.
 */
using UnityEngine;

/// <summary>
/// 商城货架
/// </summary>
public class ShopData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    /// <summary>
    /// Stored as "Prefab/UI/Shop/" plus the cell without its extension; a blank cell stays empty.
    /// </summary>
    [CsvColumn(PathPrefix = "Prefab/UI/Shop/", IsResource = true)]
    public string ItemPrefab { get; set; }

    //x,y
    [CsvColumn]
    public string ItemFixedPos { get; set; }

    //内购ID，0为游戏币购买
    [CsvColumn]
    public int BuyID { get; set; }

    [CsvColumn]
    public int PriceGold { get; set; }

    [CsvColumn]
    public int PriceGem { get; set; }

    /// <summary>
    /// An int, so a price such as "6.99" fails to parse, is logged and leaves 0.
    /// </summary>
    [CsvColumn]
    public int Pricemoney { get; set; }

    //Item_Type
    [CsvColumn]
    public int Gift1Type { get; set; }

    [CsvColumn]
    public int Gift1ExtraData { get; set; }

    [CsvColumn]
    public int Gift1Amount { get; set; }

    [CsvColumn]
    public string Gift1Text { get; set; }

    [CsvColumn]
    public int Gift2Type { get; set; }

    [CsvColumn]
    public int Gift2ExtraData { get; set; }

    [CsvColumn]
    public int Gift2Amount { get; set; }

    [CsvColumn]
    public string Gift2Text { get; set; }
}
