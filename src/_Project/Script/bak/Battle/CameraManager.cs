/*
 * Sets up the battle camera as a singleton: Awake takes the main camera if none is assigned, puts
 * it at the follow height and adds a CameraFollower to it. SlowAndZoomIn slows time and narrows
 * the orthographic view for a real-time span, then restores both. ShakeScreen2 hands a short shake
 * to the follower. Each LateUpdate, CameraFollower eases the camera's x toward its target, clamped
 * to the current stage's camera range at a fixed y, and adds vertical jitter while a shake lasts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 战斗镜头：跟随出战的英雄（限制在当前阶段的镜头范围内），击杀慢动作、受伤震屏
/// </summary>
public class CameraManager : MonoBehaviour
{
    private static CameraManager _instance;
    public static CameraManager Instance
    {
        get { return _instance; }
    }

    public Camera Camera;
    [System.NonSerialized] public CameraFollower CameraFollower;

    float _slowScale = 1;

    void Awake()
    {
        // The static holds whichever instance woke most recently.
        _instance = this;
        if (Camera == null)
            Camera = Camera.main;
        Camera.tag = "MainCamera";
        // CameraY is a constant, so it can be read here before the follower component exists.
        Camera.transform.position = new Vector3(0, CameraFollower.CameraY, -10);
        CameraFollower = NGUITools.AddMissingComponent<CameraFollower>(Camera.gameObject);
    }

    /// <summary>慢动作并拉近镜头 duration 秒（真实时间）</summary>
    public void SlowAndZoomIn(float timeScale, Vector3 pos, float zoom, float duration)
    {
        // Ignored while time is already scaled (paused, or another slow motion running), so
        // overlapping calls neither stack nor capture an already zoomed size as the size to
        // restore.
        if (TimeManager.GetTimeScale() != 1 || _slowScale != 1)
            return;
        StartCoroutine(SlowAndZoom(timeScale, zoom, duration));
    }

    IEnumerator SlowAndZoom(float timeScale, float zoom, float duration)
    {
        _slowScale = timeScale;
        float size = Camera.orthographicSize;
        TimeManager.SetTimeScale(timeScale);
        // Example: size 3.2 with zoom 2 gives 1.6, halving the visible height.
        Camera.orthographicSize = size / zoom;
        // A real-time wait, so the slowed time scale doesn't stretch the slow motion.
        yield return new WaitForSecondsRealtime(duration);
        //暂停了就不恢复
        if (TimeManager.GetTimeScale() == timeScale)
            TimeManager.SetTimeScale(1);
        // The size captured at the start is restored even when a pause kept the time scale
        // unchanged.
        Camera.orthographicSize = size;
        _slowScale = 1;
    }

    /// <summary>英雄受伤时震一下屏幕</summary>
    public void ShakeScreen2()
    {
        CameraFollower.Shake(0.2f, 0.1f);
    }
}

/// <summary>
/// 镜头跟随目标的 x
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public const float CameraY = -1f;

    Transform _target;
    float _shakeTime;
    float _shakeAmount;

    /// <summary>
    /// With immediately, the camera jumps to the clamped target x; otherwise LateUpdate eases it
    /// there over the following frames.
    /// </summary>
    public void Init(Transform target, bool immediately)
    {
        _target = target;
        if (immediately)
            transform.position = new Vector3(TargetX(), CameraY, transform.position.z);
    }

    /// <summary>新手指引后回到跟随英雄</summary>
    public void ReturnBattleState()
    {
        if (BattleScene.Instance != null && BattleScene.Instance.hero != null)
            Init(BattleScene.Instance.hero.transform, false);
    }

    public void Shake(float time, float amount)
    {
        _shakeTime = time;
        _shakeAmount = amount;
    }

    /// <summary>
    /// Requires a target. Example: a target at x 50 with cameraRange[0] 0 and cameraXMax 30 gives
    /// 30.
    /// </summary>
    float TargetX()
    {
        float x = _target.position.x;
        BattleScene scene = BattleScene.Instance;
        if (scene != null && scene.quest != null && scene.quest.objectives_stage != null)
        {
            QuestObjective_Stage stage = scene.quest.objectives_stage;
            x = Mathf.Clamp(x, stage.cameraRange[0], stage.cameraXMax);
        }
        return x;
    }

    void LateUpdate()
    {
        if (_target == null)
            return;
        // Moves 20% of the remaining gap each frame, so the approach is smooth but depends on
        // frame rate.
        Vector3 pos = new Vector3(Mathf.Lerp(transform.position.x, TargetX(), 0.2f), CameraY, transform.position.z);
        if (_shakeTime > 0)
        {
            _shakeTime -= Time.deltaTime;
            // The random offset touches y only and lasts one frame, since pos is rebuilt at
            // CameraY every frame.
            pos.y += Random.Range(-_shakeAmount, _shakeAmount);
        }
        transform.position = pos;
    }
}
