// Stands in for the Unify wiki scripts MirrorReflection (planar reflection) and TimedTrailRenderer (trail): they keep state, draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
	public LayerMask m_ReflectLayers;
	public void SetLayerMask(LayerMask mask) { m_ReflectLayers = mask; }
}

// Records the points the object passes (at least minVertexDistance apart) for lifeTime seconds while it emits.
public class TimedTrailRenderer : MonoBehaviour
{
	public bool emit = true;
	public float lifeTime = 1;
	public float minVertexDistance = 0.1f;
	List<Vector3> points;
	List<float> times;

	public void Awake() { Reset(); }

	public void Update()
	{
		while (times.Count > 0 && Time.time - times[0] > lifeTime) { points.RemoveAt(0); times.RemoveAt(0); }
		Vector3 p = transform.position;
		if (emit && (points.Count == 0 || (p - points[points.Count - 1]).magnitude >= minVertexDistance)) { points.Add(p); times.Add(Time.time); }
	}

	public void Reset() { points = new List<Vector3>(); times = new List<float>(); }
}
