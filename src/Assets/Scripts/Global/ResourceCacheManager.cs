/*
 * Wraps a pooled GameObject; the implicit conversion turns a null or destroyed object into null
 * instead of a wrapper.
 */
using UnityEngine;

public class ResourceCacheManager
{
    /// <summary>从池里借出的资源</summary>
    public class FusionResource
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public static implicit operator FusionResource(GameObject go)
        {
            return go == null ? null : new FusionResource { gameObject = go };
        }
    }
}
