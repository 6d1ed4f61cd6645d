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

	public virtual void changeMap(Cubemap mat)
	{
		int num = 0;
		if (renderer)
		{
			for (; num < renderer.materials.Length; num++)
			{
				renderer.materials[num].SetTexture(TextureName, mat);
			}
		}
	}

	public virtual void changeTexture(Texture mat)
	{
		int num = 0;
		if (renderer)
		{
			for (; num < renderer.materials.Length; num++)
			{
				if (renderer.materials[num].HasProperty(TextureName))
				{
					renderer.materials[num].SetTexture(TextureName, mat);
				}
			}
		}
	}
}
