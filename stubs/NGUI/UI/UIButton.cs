// Replaces NGUI's UIButton: a click (the OnClick message) runs its onClick list while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>Enabled, and its collider (if it has one) too.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider2D[] colliders = GetComponents<Collider2D>();
            if (colliders.Length == 0) return true;
            foreach (Collider2D c in colliders) if (c.enabled) return true;
            return false;
        }
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
