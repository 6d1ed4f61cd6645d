/*
 * Spawns a Spark copy where any collider enters this trigger, using the portal's rotation.
 */
using UnityEngine;

[System.Serializable]
public class CosmicPortal : MonoBehaviour {
	
	public GameObject Spark;
	
	public virtual void OnTriggerEnter(Collider other) {
		Instantiate(Spark, other.transform.position, transform.rotation);
	}
}
