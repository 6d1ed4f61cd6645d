/*
 * Makes a detached object follow its parent at a fixed offset and aim at a point beyond the
 * parent, on the side away from the nearest light in a named group. Start captures the offset,
 * unparents the object, gathers the group's children into Lights and places it once. LateUpdate
 * repeats the placement every frame and destroys the object once the parent is gone.
 */
using System;
using UnityEngine;


[Serializable]
public class LightShaper : MonoBehaviour
{
	private Transform DefTransform;

	private Vector3 Offset;

	private Transform Parent;

	private GameObject closestObject;

	private float closestDst;

	private int lightCount;

	public GameObject[] Lights;

	public string LightGroup;

	public LightShaper()
	{
		LightGroup = "RealTimeLights";
	}

	public virtual void Start()
	{
		DefTransform = transform;
		Parent = transform.parent;
		// The parent's x scale is applied to all three local axes. The offset is then added to the
		// parent's position and ignores the parent's rotation.
		Offset = new Vector3(transform.localPosition.x * Parent.transform.localScale.x, transform.localPosition.y * Parent.transform.localScale.x, transform.localPosition.z * Parent.transform.localScale.x);
		transform.parent = null;
		GameObject tempLights = GameObject.Find(LightGroup);
		lightCount = tempLights.transform.childCount;
		Lights = new GameObject[lightCount];
		int i = 0;
		foreach (Transform child in tempLights.transform)
		{
			print(child.gameObject);
			Lights[i] = child.gameObject;
			i++;
		}
		if (lightCount > 0)
		{
			closestObject = Lights[0];
			closestDst = Vector3.Distance(closestObject.transform.position, Parent.transform.position);
		}
		LateUpdate();
	}

	public virtual void LateUpdate()
	{
		if (Parent)
		{
			transform.position = Parent.transform.position + Offset;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		if (lightCount == 0)
		{
			return;
		}
		float dst = 0;
		float dstTemp = Mathf.Infinity;
		for (int i = 0; i < lightCount; i++)
		{
			dst = Vector3.Distance(Lights[i].transform.position, Parent.transform.position);
			if (dst < dstTemp)
			{
				dstTemp = dst;
				closestObject = Lights[i];
				closestDst = dstTemp;
			}
		}
		Vector3 lookAt = Parent.transform.position - closestObject.transform.position;
		// With the parent at the origin and the nearest light at (2,0,0), the target is (-1,0,0),
		// on the far side of the parent from the light.
		transform.LookAt(Parent.transform.position + lookAt * 0.5f);
	}
}
