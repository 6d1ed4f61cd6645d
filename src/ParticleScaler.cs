/*
 * Captures the default sizes, velocities, trail widths and trail time of the attached particle
 * emitter, trail renderer and mesh transform, then rescales them on demand by a single factor.
 * Missing references are looked up on the same GameObject by component name, and defaults are
 * recorded in Awake, again in Start, and lazily when scaling finds an emitter or trail for the
 * first time. ParticlesTurnOff stops every effect and schedules ParticlesTurnOn 0.2 seconds later
 * to restore them.
 */
using UnityEngine;

[System.Serializable]
public class ParticleScaler : MonoBehaviour{
	public bool ScaleMesh;
	public ParticleEmitter MeshEmitter;
	public TrailRenderer TrailEmitter;
	public TimedTrailRenderer TimedTrailEmitter;
	
	/// <summary>
	/// Holds the trail time so ParticlesTurnOn can restore it after ParticlesTurnOff sets it to
	/// zero.
	/// </summary>
	float DefaultTrailTime;
	float DefaultTrailLifeTime;
	
	/// <summary>
	/// Scaling always multiplies these captured defaults, never the current values, so scaling by 2
	/// and then by 3 gives three times the defaults rather than six.
	/// </summary>
	Vector3 DefMeshScale;
	float DefMinSize;
	float  DefMaxSize;
	float DefAngularVelocity;
	Vector3 DefWorldVelocity;
	Vector3 DefLocalVelocity;
	
	float DefStartWidth;
	float DefEndWidth;
	
	/// <summary>
	/// Once cleared, later scale calls leave the transform's localScale untouched.
	/// </summary>
	public void DisableMeshScaling (){
		ScaleMesh = false;
	}
	
	public void Awake (){
		if (!MeshEmitter){
			MeshEmitter = GetComponent("ParticleEmitter") as ParticleEmitter;
		}
		if (!TrailEmitter){
			TrailEmitter = GetComponent("TrailRenderer") as TrailRenderer;
		}
		if (!TimedTrailEmitter){
			TimedTrailEmitter = GetComponent("TimedTrailRenderer") as TimedTrailRenderer;
		}
		if (ScaleMesh){
			DefMeshScale = transform.localScale;
		}
		if (MeshEmitter){
			DefMinSize = MeshEmitter.minSize;
			DefMaxSize = MeshEmitter.maxSize;
			DefAngularVelocity = MeshEmitter.angularVelocity;
			DefWorldVelocity = MeshEmitter.worldVelocity;
			DefLocalVelocity = MeshEmitter.localVelocity;
		}
		if (TrailEmitter){
			DefStartWidth = TrailEmitter.startWidth;
			DefEndWidth = TrailEmitter.endWidth;
			DefaultTrailTime = TrailEmitter.time;
		}
	}
	
	/// <summary>
	/// Repeats the Awake lookup and capture, overwriting the defaults with whatever the components
	/// hold at this point.
	/// </summary>
	public void Start (){
		if (!MeshEmitter){
			MeshEmitter = GetComponent("ParticleEmitter") as ParticleEmitter;
		}
		if (!TrailEmitter){
			TrailEmitter = GetComponent("TrailRenderer") as TrailRenderer;
		}
		if (!TimedTrailEmitter){ 
			TimedTrailEmitter = GetComponent("TimedTrailRenderer") as TimedTrailRenderer;
		}
		if (ScaleMesh){
			DefMeshScale = transform.localScale;
		}
		if (MeshEmitter){
			DefMinSize = MeshEmitter.minSize;
			DefMaxSize = MeshEmitter.maxSize;
			DefAngularVelocity = MeshEmitter.angularVelocity;
			DefWorldVelocity = MeshEmitter.worldVelocity;
			DefLocalVelocity = MeshEmitter.localVelocity;
		}
		if (TrailEmitter){
			DefStartWidth = TrailEmitter.startWidth;
			DefEndWidth = TrailEmitter.endWidth;
			DefaultTrailTime = TrailEmitter.time;
		}
	}
	
	public void ScaleParticleEmitter (float scale){
		if (!MeshEmitter){
			MeshEmitter = GetComponent("ParticleEmitter") as ParticleEmitter;
			// Defaults are captured before scaling so an emitter found only now is not multiplied
			// from zeroed fields.
			if (MeshEmitter){
				DefMinSize = MeshEmitter.minSize;
				DefMaxSize = MeshEmitter.maxSize;
				DefAngularVelocity = MeshEmitter.angularVelocity;
				DefWorldVelocity = MeshEmitter.worldVelocity;
				DefLocalVelocity = MeshEmitter.localVelocity;
			}
		}
		if (ScaleMesh){
			// Each axis is written back in turn; the net effect is localScale = DefMeshScale *
			// scale, e.g. defaults (1, 2, 1) at scale 0.5 give (0.5, 1, 0.5).
			Vector3 meshScale = transform.localScale;
			meshScale.x = DefMeshScale.x * scale;
			transform.localScale = meshScale;
			meshScale = transform.localScale;
			meshScale.y = DefMeshScale.y * scale;
			transform.localScale = meshScale;
			meshScale = transform.localScale;
			meshScale.z = DefMeshScale.z * scale;
			transform.localScale = meshScale;
		}
		if (MeshEmitter){
			MeshEmitter.minSize = DefMinSize * scale;
			MeshEmitter.maxSize = DefMaxSize * scale;
			MeshEmitter.angularVelocity = DefAngularVelocity * scale;
			MeshEmitter.worldVelocity = DefWorldVelocity * scale;
			MeshEmitter.localVelocity = DefLocalVelocity * scale;
		}
		if (!TrailEmitter){
			TrailEmitter = GetComponent("TrailRenderer") as TrailRenderer;
			if (TrailEmitter){
				DefStartWidth = TrailEmitter.startWidth;
				DefEndWidth = TrailEmitter.endWidth;
				DefaultTrailTime = TrailEmitter.time;
			}
		}
		// Only the widths scale; the trail's time stays at its current value.
		if (TrailEmitter){
			TrailEmitter.startWidth = DefStartWidth * scale;
			TrailEmitter.endWidth = DefEndWidth * scale;
		}
	}
	
	public void ParticlesTurnOff (){
		if (!TimedTrailEmitter){
			TimedTrailEmitter = GetComponent("TimedTrailRenderer") as TimedTrailRenderer;
		}
		if (!MeshEmitter){
			MeshEmitter = GetComponent("ParticleEmitter") as ParticleEmitter;
		}
		if (!TrailEmitter){
			TrailEmitter = GetComponent("TrailRenderer") as TrailRenderer;
		}
		if (TrailEmitter){
			// Zero time clears the existing trail so no stale segment remains when it reappears.
			TrailEmitter.time = 0;
			TrailEmitter.enabled = false;
		}
		if (TimedTrailEmitter){
			TimedTrailEmitter.enabled = false;
		}
		if (MeshEmitter){
			MeshEmitter.emit = false;
		}
		// Invoke calls ParticlesTurnOn by name, so renaming that method breaks the restart.
		Invoke("ParticlesTurnOn",0.2f);
	}
	
	/// <summary>
	/// Uses only the references already resolved and does no lookup of its own.
	/// </summary>
	public void ParticlesTurnOn (){
		if (TrailEmitter){
			TrailEmitter.time = DefaultTrailTime;
			TrailEmitter.enabled = true;
		}
		if (MeshEmitter){
			MeshEmitter.emit = true;
		}
		if (TimedTrailEmitter){
			TimedTrailEmitter.enabled = true;
			TimedTrailEmitter.Reset();
		}
	}
}
