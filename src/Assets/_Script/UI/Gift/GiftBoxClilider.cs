/*
 * On each enable, turns BoxB on for the GiftFree root, and otherwise only when HXController
 * reports BuyColliderSmall inactive for the root's name; with either reference unset nothing
 * changes.
 */
using UnityEngine;

public class GiftBoxClilider : MonoBehaviour 
{
    public BoxCollider2D BoxB;
    public Transform GiftRoot;

    void OnEnable()
    {
        if (BoxB != null && GiftRoot != null)
        {
            if (GiftRoot.gameObject.name == "GiftFree")
            {
                BoxB.enabled = true;
            } 
            else
            {
                bool isActive = HXController.Instance.CheckFuncIsActive(GiftRoot.gameObject.name,HXController.GiftFuncType.BuyColliderSmall);
                BoxB.enabled = !isActive;
            }
        }
    }    
}
