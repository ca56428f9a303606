// Stand-in for the HX operations config (HXController): the feature switches and the per-gift screen
// switches that its server would send and the game keeps locally (PlayerPrefs, Pref_Key.HxJsonStr, e.g.
// {"Lottery":false,"GiftVip":{"IsOpen":false}}). Nothing is fetched: a switch is read from that local
// setting when it holds it, else it has its plain default: every feature on, every gift offered, and none
// of the gift screens' variants (price, buy and close buttons, collider shown the ordinary way).
using System.ComponentModel;
using LitJson;
using UnityEngine;

public class HXController
{
    public enum HxFuncType
    {
        [Description("GiftFirst")] GiftFirst,
        [Description("GiftWeapon")] GiftWeapon,
        [Description("GiftBanJia")] GiftBanJia,
        [Description("GiftExp")] GiftExp,
        [Description("GiftZunXiang")] GiftZunXiang,
        [Description("GiftShouChong")] GiftShouChong,
        [Description("GiftVip")] GiftVip,
        [Description("GiftJueSe")] GiftJueSe,
        [Description("OneKeyTopLv")] OneKeyTopLv,
        AndroidPush,
        Complain,
        Lottery,
    }

    public enum GiftFuncType
    {
        IsOpen,
        MoneyNumClear,
        ShowBuyClear,
        CloseBtnClear,
        CloseBtnPos,
        BuyBtnEffect,
        BuyColliderSmall,
    }

    public static HXController Instance = new HXController();

    public bool CheckFuncIsActive(HxFuncType func)
    {
        JsonData value = Setting(func.ToString());
        return value == null || (bool)value;
    }

    public bool CheckFuncIsActive(string giftName, GiftFuncType func)
    {
        JsonData gift = Setting(giftName);
        JsonData value = gift == null ? null : gift[func.ToString()];
        return value == null ? func == GiftFuncType.IsOpen : (bool)value;
    }

    JsonData Setting(string name)
    {
        string json = PlayerPrefs.GetString(Pref_Key.HxJsonStr.ToString(), string.Empty);
        return string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject(json)[name];
    }
}
