// Replaces NGUI's NGUIMath: the helpers the scripts and the spring movement use.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>The index wrapped into 0..max-1.</summary>
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        while (val < 0) val += max;
        while (val >= max) val -= max;
        return val;
    }

    /// <summary>How far a spring of this strength moves towards its target in this time (NGUI steps it per millisecond).</summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        return 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
    }
}
