// Replaces NGUI's UIInput: a text field; a changed value runs onChange, Submit (the Enter key) runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    protected string mValue = "";

    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The typed text; null is kept as "".</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>Submits the text, as the Enter key does: runs onSubmit while the input is active and enabled.</summary>
    public void Submit()
    {
        // NGUI sets UIInput.current around this; not here.
        if (isActiveAndEnabled) EventDelegate.Execute(onSubmit);
    }
}
