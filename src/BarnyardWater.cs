/*
 * When any collider enters this trigger, a splash-up prefab and a splash-ring prefab are loaded
 * from Resources and spawned below the entering object.
 */
using System;
using UnityEngine;

[Serializable]
public class BarnyardWater : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		Vector3 position = other.gameObject.transform.position;
		if (other.gameObject.rigidbody)
		{
			print("collide " + other.gameObject.rigidbody.velocity.magnitude);
			// Faster bodies get a shallower offset. A speed of 600 spawns 25 units below and a
			// speed of 300 spawns 50 below. Objects without a rigidbody drop 70.
			if (other.gameObject.rigidbody.velocity.magnitude > 500)
			{
				position.y -= 25;
			}
			else
			{
				position.y -= 50;
			}
		}
		else
		{
			position.y -= 70;
		}
		Instantiate(Resources.Load("Prefabs/WaterSurface_SplashUP", typeof(GameObject)), position, Quaternion.identity);
		Instantiate(Resources.Load("Prefabs/WaterSurface_SplashRing", typeof(GameObject)), position, Quaternion.identity);
	}
}
