// Replaces NGUI's UICamera as far as events go: Notify sends an NGUI event (OnClick, OnPress, ...) to the
// scripts of the object that was touched. Which object is under the finger is the caller's part.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static int mNotifying = 0;

    /// <summary>Sends the message to the active object's scripts; nested notifications stop at depth 10.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying > 10 || go == null || !go.activeInHierarchy) return;
        ++mNotifying;
        // NGUI also messages genericEventHandler; not here.
        try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
        finally { --mNotifying; }
    }
}
