/*
 * Holds one purchasable item read from a CSV row: its id, mobile type, name, gold and gem amounts,
 * price and pay code, with ToString listing all seven.
 */
using UnityEngine;
using Broadcast;

public class BuyData : Data
{
	/// <summary>
	/// Members carry explicit, non-sequential numbers, so reordering them changes no value.
	/// </summary>
	public enum Buy_Type
	{
		XINSHOU=12,           // 新手大礼包
		FUHUO=10,             // 复活
		SHOUCHONG=14,         // 首充礼包
		GOLDSKIN=23,          // 金角度礼包	
		BANJIA=27,            // 免广告
	}
    public BuyData()
    {
    }

    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int MobileType { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Gem { get; set; }

    [CsvColumn]
    public float Price { get; set; }

    [CsvColumn]
    public string PayCode { get; set; }

    public override string ToString()
    {
        return string.Format("[BuyData: Id={0}, MobileType={1}, Name={2}, Gold={3}, Gem={4}, Price={5}, PayCode={6}]", Id, MobileType, Name, Gold, Gem, Price, PayCode);
    }
}
