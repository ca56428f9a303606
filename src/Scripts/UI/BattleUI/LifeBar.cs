/*
 * Sets and updates a character's bar and its type icon, and forwards each update to an optional
 * second bar assigned in code, so one call keeps both bars in step.
 */
using UnityEngine;

/// <summary>
/// 血条：角色头上的血条；英雄的血条同时更新界面上的血条（subsidiaryLifebar），Boss 的更新 Boss 血条
/// </summary>
public class LifeBar : MonoBehaviour
{
    public UISlider slider;
    //防御属性（克制关系）的图标
    public Transform AttributeRestraint;
    [System.NonSerialized] public LifeBar subsidiaryLifebar;

    public void Init(int defenceType, float lifeScale)
    {
        if (AttributeRestraint != null)
            AttributeRestraint.SetChildActive(defenceType.ToString());
        slider.value = lifeScale;
    }

    public virtual void UpdateLifeBar(float lifeScale)
    {
        slider.value = lifeScale;
        // The linked bar gets the same scale and forwards again only through its own link, so bars
        // must not be linked in a loop.
        if (subsidiaryLifebar != null)
            subsidiaryLifebar.UpdateLifeBar(lifeScale);
    }

    /// <summary>当前武器的攻击属性</summary>
    public void UpdateAttribute(int attackType)
    {
        // Init shows the defence type on this icon; this later call replaces it with the attack
        // type on both bars.
        if (AttributeRestraint != null)
            AttributeRestraint.SetChildActive(attackType.ToString());
        if (subsidiaryLifebar != null)
            subsidiaryLifebar.UpdateAttribute(attackType);
    }

    public void HideBlood()
    {
        gameObject.SetActive(false);
    }
}
