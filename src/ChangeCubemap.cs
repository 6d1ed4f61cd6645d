/*
 * Assigns a texture to the property named by TextureName, default _SphereMap, on each material of
 * this object's renderer. On Awake it applies UserMapOverride when one is set.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeCubemap : MonoBehaviour
{
	public Cubemap UserMapOverride;

	public string TextureName;

	public ChangeCubemap()
	{
		TextureName = "_SphereMap";
	}

	public virtual void Awake()
	{
		if (UserMapOverride)
		{
			changeMap(UserMapOverride);
		}
	}

	public virtual void changeMap(Cubemap cubemap)
	{
		if (renderer)
		{
			// Renderer.materials returns per-object material instances, so shared materials on
			// other objects are left unchanged.
			for (int i = 0; i < renderer.materials.Length; i++)
			{
				renderer.materials[i].SetTexture(TextureName, cubemap);
			}
		}
	}

	public virtual void changeTexture(Texture texture)
	{
		if (renderer)
		{
			for (int i = 0; i < renderer.materials.Length; i++)
			{
				// Unlike changeMap, this skips materials that lack the property.
				if (renderer.materials[i].HasProperty(TextureName))
				{
					renderer.materials[i].SetTexture(TextureName, texture);
				}
			}
		}
	}
}
