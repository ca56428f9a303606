// Replaces NGUI's UIScrollView: the directions in which its panel's content can be dragged.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// No Custom movement here, unlike NGUI.
    /// </summary>
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public Movement movement = Movement.Horizontal;

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }
}
