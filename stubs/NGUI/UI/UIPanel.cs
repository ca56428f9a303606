// Replaces NGUI's UIPanel: the widgets' container with its depth, sorting and clip offset (the offset
// moves against the panel when a scroll view or spring moves it, so the clipped area stays put).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [HideInInspector] [SerializeField] int mDepth = 0;
    [HideInInspector] [SerializeField] int mSortingOrder = 0;
    [HideInInspector] [SerializeField] string mSortingLayerName;
    [HideInInspector] [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public GameObject cachedGameObject { get { return gameObject; } }

    public Transform cachedTransform { get { return transform; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

    public string sortingLayerName { get { return mSortingLayerName; } set { mSortingLayerName = value; } }

    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}
