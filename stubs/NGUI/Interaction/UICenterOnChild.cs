// Replaces NGUI's UICenterOnChild: on start, springs the scroll view's panel so that the child nearest
// the panel's centre sits at the centre, and reports that child through onCenter.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;

    UIScrollView mScrollView;

    void Start() { Recenter(); }

    void OnEnable() { if (mScrollView != null) Recenter(); }

    /// <summary>
    /// In this stub, Recenter is private and runs only on Start and re-enable; NGUI's
    /// UICenterOnChild exposes it and also recenters whenever the scroll view's drag finishes.
    /// </summary>
    void Recenter()
    {
        if (mScrollView == null)
        {
            mScrollView = GetComponentInParent<UIScrollView>();
            if (mScrollView == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work");
                enabled = false;
                return;
            }
        }
        UIPanel panel = mScrollView.GetComponent<UIPanel>();
        if (panel == null) return;
        Transform panelTrans = panel.cachedTransform;
        Vector3 center = panel.clipOffset;

        Transform closest = null;
        float min = float.MaxValue;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            float sqrDist = (panelTrans.InverseTransformPoint(t.position) - center).sqrMagnitude;
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
            }
        }
        if (closest == null) return;

        Vector3 localOffset = panelTrans.InverseTransformPoint(closest.position) - center;
        if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
        if (!mScrollView.canMoveVertically) localOffset.y = 0f;
        localOffset.z = 0f;
        SpringPanel.Begin(panel.cachedGameObject, panelTrans.localPosition - localOffset, springStrength);
        if (onCenter != null) onCenter(closest.gameObject);
    }
}
