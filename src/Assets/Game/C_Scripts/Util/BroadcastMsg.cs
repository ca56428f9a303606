/*
 * Routes messages by string name to listeners, which are kept as one combined delegate per name in
 * eventTable. Every AddListener overload funnels into OnAdd, which refuses a handler whose
 * delegate type differs from the one already registered, so each name carries one signature.
 * Broadcast overloads fetch the delegate through GetListener and invoke it only when its type
 * matches exactly; a mismatch is logged and nothing runs. ReleaseListener removes a handler and
 * drops the name once none remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Broadcast
{
    /// <summary>
    /// 消息广播：按消息名（MSG_HUD 的字符串）登记 / 移除监听，广播时调用该消息的全部监听
    /// 监听与广播的参数类型必须一致（Callback、Callback&lt;T&gt;、Callback&lt;T, U&gt;、Callback&lt;T, U, W&gt;）
    /// </summary>
    public class BroadcastMsg
    {
        private static BroadcastMsg m_pIns;
        public static BroadcastMsg Instance
        {
            get
            {
                if (m_pIns == null)
                {
                    m_pIns = new BroadcastMsg();
                }
                return m_pIns;
            }
        }

        /// <summary>
        /// Message name → combined delegate; OnRelease removes names whose last handler is gone, so
        /// no entry is left holding null.
        /// </summary>
        private Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

        #region 添加监听
        public void AddListener(string eventType, Callback handler) { OnAdd(eventType, handler); }
        public void AddListener<T>(string eventType, Callback<T> handler) { OnAdd(eventType, handler); }
        public void AddListener<T, U>(string eventType, Callback<T, U> handler) { OnAdd(eventType, handler); }
        public void AddListener<T, U, W>(string eventType, Callback<T, U, W> handler) { OnAdd(eventType, handler); }

        private void OnAdd(string eventType, Delegate handler)
        {
            Delegate d;
            // The check compares exact delegate types, so Callback<int> and Callback<long> cannot
            // share a name.
            if (eventTable.TryGetValue(eventType, out d) && d != null && d.GetType() != handler.GetType())
            {
                Debug.LogError("BroadcastMsg: 消息 " + eventType + " 的监听类型为 " + d.GetType().Name + "，不能添加 " + handler.GetType().Name);
                return;
            }
            // For a new name d is null and Delegate.Combine(null, handler) returns handler. Adding
            // the same handler twice keeps both copies, so it runs twice per broadcast and needs
            // two releases.
            eventTable[eventType] = Delegate.Combine(d, handler);
        }
        #endregion

        #region 移除监听
        public void ReleaseListener(string eventType, Callback handler) { OnRelease(eventType, handler); }
        public void ReleaseListener<T>(string eventType, Callback<T> handler) { OnRelease(eventType, handler); }
        public void ReleaseListener<T, U>(string eventType, Callback<T, U> handler) { OnRelease(eventType, handler); }
        public void ReleaseListener<T, U, W>(string eventType, Callback<T, U, W> handler) { OnRelease(eventType, handler); }

        private void OnRelease(string eventType, Delegate handler)
        {
            Delegate d;
            if (!eventTable.TryGetValue(eventType, out d))
            {
                return;
            }
            // Delegate.Remove takes off the last matching occurrence and returns the list
            // unchanged when the handler is absent; a null result means the last listener is gone.
            d = Delegate.Remove(d, handler);
            if (d == null)
            {
                // Dropping the key keeps the table free of null entries.
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = d;
            }
        }
        #endregion

        #region 广播
        public void Broadcast(string eventType)
        {
            Callback callback = GetListener<Callback>(eventType);
            if (callback != null) callback();
        }

        public void Broadcast<T>(string eventType, T arg1)
        {
            Callback<T> callback = GetListener<Callback<T>>(eventType);
            if (callback != null) callback(arg1);
        }

        public void Broadcast<T, U>(string eventType, T arg1, U arg2)
        {
            Callback<T, U> callback = GetListener<Callback<T, U>>(eventType);
            if (callback != null) callback(arg1, arg2);
        }

        public void Broadcast<T, U, W>(string eventType, T arg1, U arg2, W arg3)
        {
            Callback<T, U, W> callback = GetListener<Callback<T, U, W>>(eventType);
            if (callback != null) callback(arg1, arg2, arg3);
        }

        private D GetListener<D>(string eventType) where D : class
        {
            Delegate d;
            if (!eventTable.TryGetValue(eventType, out d))
            {
                return null;
            }
            // For a type mismatch, 'as' yields null, which is logged, and the Broadcast caller
            // then skips the call. A matching multicast delegate invokes handlers in the order
            // they were added, and an exception in one stops the rest.
            D callback = d as D;
            if (callback == null)
            {
                Debug.LogError("BroadcastMsg: 消息 " + eventType + " 的监听类型为 " + d.GetType().Name + "，广播的是 " + typeof(D).Name);
            }
            return callback;
        }
        #endregion
    }
}
