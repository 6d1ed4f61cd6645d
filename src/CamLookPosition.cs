/*
 * Draws editor gizmos for a camera shot: a sphere at its position and, when it has a child named
 * LookAt, a second sphere there joined to the first by a line.
 */
using System;
using UnityEngine;

[Serializable]
public class CamLookPosition : MonoBehaviour
{
	public Color GizmoColor;

	public float GizmoScale;

	public CamLookPosition()
	{
		GizmoColor = Color.cyan;
		GizmoScale = 25;
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = GizmoColor;
		Gizmos.DrawSphere(transform.position, GizmoScale);
		Transform lookAt = this.transform.Find("LookAt");
		if (lookAt)
		{
			Gizmos.DrawSphere(lookAt.position, GizmoScale);
			Gizmos.DrawLine(this.transform.position, lookAt.position);
		}
	}
}
