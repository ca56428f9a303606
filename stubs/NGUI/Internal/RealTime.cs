// Replaces NGUI's RealTime: time that runs on when the game's time scale is 0.
using UnityEngine;

public static class RealTime
{
    public static float time { get { return Time.unscaledTime; } }

    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
