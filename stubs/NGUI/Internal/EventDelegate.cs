// Replaces NGUI's EventDelegate: a script's method called by name, or a callback, kept in the lists
// that NGUI's widgets execute (UIButton.onClick, UISlider.onChange, UITweener.onFinished, ...).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCachedCallback;

    public EventDelegate() { }

    public EventDelegate(Callback call) { mCachedCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Calls the callback, or the target's method of that name (private ones too); false when there is nothing to call.</summary>
    public bool Execute()
    {
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        if (Messages.Call(mTarget, mMethodName, null, false)) return true;
        Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
        return false;
    }

    public override bool Equals(object obj)
    {
        EventDelegate del = obj as EventDelegate;
        if (del == null) return false;
        if (mCachedCallback != null || del.mCachedCallback != null) return mCachedCallback == del.mCachedCallback;
        return mTarget == del.mTarget && mMethodName == del.mMethodName;
    }

    public override int GetHashCode() { return mCachedCallback != null ? mCachedCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

    /// <summary>Executes every delegate of the list; one that throws is logged and the rest still run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (Exception ex) { Debug.LogException(ex); }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
            }
            ++i;
        }
    }

    public static void Add(List<EventDelegate> list, Callback callback) { Add(list, new EventDelegate(callback)); }

    /// <summary>Adds a delegate unless an equal one is already in the list.</summary>
    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate del in list)
            if (del != null && del.Equals(ev)) return;
        list.Add(ev);
    }
}
