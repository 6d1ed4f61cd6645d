/*
 * Describes a camera path shot. Positions forms the path, and the other fields feed the iTween
 * move and rotation settings that CamController uses when it plays this shot. OnDrawGizmos shows
 * each point and the path in the editor.
 */
using System;
using UnityEngine;

[Serializable]
public class CamPathPosition : MonoBehaviour
{
	public Transform[] Positions;

	public Color GizmoColor;

	public float GizmoScale;

	public float Delay;

	public bool OrientToPath;

	/// <summary>
	/// This defaults to 5 seconds. In CamController, any value above zero overrides the caller's
	/// duration.
	/// </summary>
	public float Time;

	public iTween.LoopType Loop;

	public iTween.EaseType Ease;

	public bool SnapCamera;

	public bool MatchFinalRotation;

	public CamPathPosition()
	{
		GizmoColor = Color.cyan;
		GizmoScale = 25;
		Time = 5;
		Loop = iTween.LoopType.none;
		Ease = iTween.EaseType.linear;
		SnapCamera = true;
	}

	public virtual void OnDrawGizmos()
	{
		if (Positions.Length != 0)
		{
			Gizmos.color = GizmoColor;
			Transform[] path = GetPath();
			if (path.Length != 0)
			{
				for (int i = 0; i < Positions.Length; i++)
				{
					Gizmos.DrawSphere(path[i].position, GizmoScale);
				}
				iTween.DrawPath(GetPath(), GizmoColor);
			}
		}
	}

	public virtual Transform[] GetPath()
	{
		return Positions;
	}

	public virtual Transform GetLastPoint()
	{
		// The last point provides the target rotation for MatchFinalRotation. An empty array makes
		// this index out of range.
		return Positions[Positions.Length - 1];
	}
}
