// Replaces NGUI's NGUITools: the hierarchy helpers the scripts call.
using UnityEngine;

public static class NGUITools
{
    /// <summary>The object's component of this type, added when it has none.</summary>
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>The camera that draws this layer: the main camera if it does, else the first enabled one that does.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        // NGUI tries UICamera's cameras first; this stub skips them.
        Camera cam = Camera.main;
        if (cam != null && (cam.cullingMask & layerMask) != 0) return cam;
        foreach (Camera c in Object.FindObjectsOfType<Camera>())
            if (c.enabled && (c.cullingMask & layerMask) != 0) return c;
        return null;
    }
}
