// Replaces NGUI's UISlider (a UIProgressBar): a value from 0 to 1 whose changes run onChange.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    [HideInInspector] [SerializeField] protected float mValue = 1f;

    /// <summary>Run when the value changes.</summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            // Runs onChange even while inactive, unlike NGUI.
            EventDelegate.Execute(onChange);
        }
    }
}
