/*
 * Pools instances of one Resources prefab. Borrow reuses the most recently returned idle object or
 * instantiates a new one, and records it as borrowed. Return hides the object, parks it under
 * PoolManager and marks it idle. Destroyed objects are pruned lazily: from idle when Borrow pops
 * them, and from borrowed when BorrowedCount is read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一个预制（Resources 路径）的对象池：Borrow 取出（没有空闲的就实例化一个），Return 放回（隐藏，挂到 PoolManager 下）
/// </summary>
public class GameObjectPool
{
    public GameObject _prefab;
    private List<GameObject> _idle = new List<GameObject>();
    private List<GameObject> _borrowed = new List<GameObject>();

    public GameObjectPool(string path)
    {
        _prefab = Resources.Load<GameObject>(path);
        if (_prefab == null)
        {
            Debug.LogError("GameObjectPool: can't load prefab at " + path);
        }
    }

    /// <summary>借出未还的个数</summary>
    public int BorrowedCount
    {
        get
        {
            _borrowed.RemoveAll(go => go == null);
            return _borrowed.Count;
        }
    }

    public GameObject Borrow()
    {
        if (_prefab == null)
            return null;
        GameObject go = null;
        // Pops from the end, discarding objects destroyed while idle, until a live one is found or
        // the list is empty.
        while (go == null && _idle.Count > 0)
        {
            go = _idle[_idle.Count - 1];
            _idle.RemoveAt(_idle.Count - 1);
        }
        if (go == null)
        {
            // A fresh instance has no parent and keeps the prefab's active state, so only reused
            // objects need the reset below.
            go = Object.Instantiate(_prefab);
        }
        else
        {
            // Detaches from PoolManager and shows the object again, undoing what Return did.
            go.transform.SetParent(null, false);
            go.SetActive(true);
        }
        _borrowed.Add(go);
        return go;
    }

    public void Return(GameObject go)
    {
        if (go == null)
            return;
        _borrowed.Remove(go);
        go.SetActive(false);
        go.transform.SetParent(PoolManager.Instance.transform, false);
        // The Contains check keeps a double Return from handing one object to two borrowers.
        if (!_idle.Contains(go))
        {
            _idle.Add(go);
        }
    }

    /// <summary>借出且正在显示的个数</summary>
    public int GetShowingCount()
    {
        int count = 0;
        foreach (GameObject go in _borrowed)
        {
            // activeInHierarchy also requires active parents, so a borrowed object under a hidden
            // parent is not counted.
            if (go != null && go.activeInHierarchy)
                count++;
        }
        return count;
    }

    /// <summary>销毁空闲的对象，忘掉借出的</summary>
    public void Clear()
    {
        foreach (GameObject go in _idle)
        {
            if (go != null)
                Object.Destroy(go);
        }
        _idle.Clear();
        // Borrowed objects are not destroyed; they remain in the scene and are no longer counted.
        _borrowed.Clear();
    }
}
