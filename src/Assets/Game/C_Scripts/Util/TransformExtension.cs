/*
 * Extension methods on Transform that choose which children are active by name, index or count,
 * destroy all children, attach a child with a reset local pose, and overwrite one axis of the
 * world position. Each toggle method walks every child, so a child that doesn't match is switched
 * off rather than left as it was.
 */
using UnityEngine;

/// <summary>
/// Transform 的子节点操作
/// </summary>
public static class TransformExtension
{
    /// <summary> 只显示名为 childName 的子节点（空字符串全部隐藏），返回它 </summary>
    public static Transform SetChildActive(this Transform parent, string childName)
    {
        Transform active = null;
        if (childName.Length > 0)
            parent.Find(childName); // prefab 的占位物体按名字补出这个子节点
        // Every child's name is compared with childName. An empty name matches no child, so all
        // are hidden and null is returned. If several children share the name, all of them are
        // shown and the last one is returned.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            bool show = child.name == childName;
            child.gameObject.SetActive(show);
            if (show)
                active = child;
        }
        return active;
    }

    /// <summary> 只显示第 index 个子节点，返回它 </summary>
    public static Transform SetChildActive(this Transform parent, int index)
    {
        Transform active = null;
        // An index out of range (negative, or childCount or more) hides every child and returns
        // null.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            child.gameObject.SetActive(i == index);
            if (i == index)
                active = child;
        }
        return active;
    }

    public static void SetAllChildActive(this Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(true);
        }
    }

    public static void SetX(this Transform t, float x)
    {
        // Transform.position returns a struct copy, so the vector is read, changed and written
        // back; assigning to position.x directly would not compile.
        Vector3 pos = t.position;
        pos.x = x;
        t.position = pos;
    }

    public static void SetY(this Transform t, float y)
    {
        Vector3 pos = t.position;
        pos.y = y;
        t.position = pos;
    }

    /// <summary> 显示前 count 个子节点（星星） </summary>
    public static void SetChildActiveForStar(this Transform parent, int count)
    {
        // Shows children 0 to count-1. For example, count 2 with three children shows the first
        // two and hides the third; count 0 or less hides all.
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(i < count);
        }
    }

    public static void DestroyAllChild(this Transform parent)
    {
        // Each child is detached before Destroy because Destroy is deferred to the end of the
        // frame. Detaching makes the parent's childCount drop at once. Walking backwards keeps
        // each remaining index valid as children leave.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary> 挂到 parent 下；resetLocal 时归零本地坐标、旋转，缩放为 1 </summary>
    public static void AttachChild(this Transform parent, Transform child, bool resetLocal = true)
    {
        // Setting parent keeps the child's world pose, so the reset is what puts it exactly on the
        // parent's origin with no rotation and unit scale.
        child.parent = parent;
        if (resetLocal)
        {
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
    }
}

namespace GameUtils
{
}
