// Replaces NGUI's UIButtonMessage: a click (the OnClick message) sends the function name to the target,
// handing it the clicked object, as an inspector wires a button to a method that reads its sender.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (enabled) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
