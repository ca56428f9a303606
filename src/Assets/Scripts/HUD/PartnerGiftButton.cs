/*
 * Clicking an empty partner slot in battle asks GiftControler to show the gift for the partner
 * character type.
 */
using UnityEngine;

/// <summary>
/// 战斗中空的伙伴位置：点击弹出伙伴礼包
/// </summary>
public class PartnerGiftButton : MonoBehaviour
{
    public void OnClick()
    {
        GiftControler.Instance.ShowHeroGift((int)CharacterType.HuoBan);
    }
}
