/*
 * Each time the object is enabled, a timer of duration seconds starts. When it runs out,
 * returnObj, or this object when returnObj is unset, goes back to the pool or is destroyed.
 */
using UnityEngine;

/// <summary>
/// 播一次的特效：播完（duration 秒）回收到对象池
/// </summary>
public class PlayOnceAnimation : MonoBehaviour
{
    public float duration = 1f;
    [System.NonSerialized] public GameObjectPool pool;
    [System.NonSerialized] public GameObject returnObj;

    void OnEnable()
    {
        Play();
    }

    public void Play()
    {
        // Cancelling first means calling Play again restarts the timer instead of stacking a
        // second Finish.
        CancelInvoke("Finish");
        Invoke("Finish", duration);
    }

    void Finish()
    {
        // returnObj lets an effect on a child send its pooled root back instead of itself.
        GameObject go = returnObj != null ? returnObj : gameObject;
        if (pool != null)
            pool.Return(go);
        else
            Destroy(go);
    }
}
