/*
 * In the Scene view, draws the icon file GizmoFile at the object's position plus GizmoOffset,
 * scaling it with distance if GizmoScalable is set.
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour
{
	public string GizmoFile = string.Empty;
	public Vector3 GizmoOffset = Vector3.zero;
	public bool GizmoScalable = true;

	void Awake ()
	{
	
	}
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	void FixedUpdate ()
	{
	
	}
	
	void OnDrawGizmos()
	{
			Gizmos.DrawIcon(transform.position + GizmoOffset, GizmoFile, GizmoScalable);
		Gizmos.color = Color.white;
	}
}
