/*
 * Records each object's starting local scale and keeps its z tied to its y every frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class SceneObject : MonoBehaviour
{

    
    [HideInInspector]
    public Vector3 defaultlocalScale;

    public Dictionary<string, GameObject> _ExtraPrefab;
    protected virtual void Awake()
    {
        defaultlocalScale = transform.localScale;
    }
    Vector3 _pos;

	protected virtual void Update ()
	{
        _pos = transform.position; //Change to z 
		// Depth follows height: y = -1.5 gives z = -1500.
		_pos.z = _pos.y * 1000;
        transform.position = _pos;
	}
}
