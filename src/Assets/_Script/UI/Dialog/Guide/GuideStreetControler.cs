/*
 * Hides the battle's enemies, other objects and street UI half a second after Guide_Enable, and
 * restores them half a second after Guide_Disable before destroying its own game object.
 */
using UnityEngine;
using System.Collections;

public class GuideStreetControler : GuideStoryControler
{

    public int guideFinishId = 0;

    #region show
    private Vector3 mDefaultScale;
    public void Guide_Enable(int guideFinishId)
    {
        this.guideFinishId = guideFinishId;
        StartCoroutine("IE_GuideStart");
    }

    IEnumerator IE_GuideFinish()
    {
        yield return new WaitForSeconds(0.5f);
        BattleScene.Instance.enemiesRoot.gameObject.SetActive(true);
        // Puts back the scale captured in IE_GuideStart, so the start coroutine must have run
        // first or the objects stay at the default zero scale.
        BattleScene.Instance.otherObjectRoot.transform.localScale = mDefaultScale;
        BattleUIController.Instance.streetRoot.SetActive(true);
        Destroy(gameObject);
    }

    IEnumerator IE_GuideStart()
    {
        yield return new WaitForSeconds(0.5f);
        mDefaultScale = BattleScene.Instance.otherObjectRoot.transform.localScale;
        BattleScene.Instance.enemiesRoot.gameObject.SetActive(false);
        BattleScene.Instance.otherObjectRoot.transform.localScale = Vector3.zero;
        BattleUIController.Instance.streetRoot.SetActive(false);
    }

    public void Guide_Disable()
    {
        StartCoroutine("IE_GuideFinish");
    }
    #endregion
}
