/*
 * Adapts level materials, light culling masks and lane reflection masks to the current quality
 * level when the object wakes. Awake picks one of three tiers (Fantastic or Beautiful, Fast or
 * Fastest, and every other level) and applies that tier's shaders and masks. Only the top tier
 * also sets material colors and light culling masks. SetLayerRecursively is a separate helper that
 * moves an object and all its descendants, depth first, to one layer.
 */
using System;
using UnityEngine;


[Serializable]
public class LevelSettings : MonoBehaviour
{
	public Material Skybox;

	public Cubemap UserMap;

	public Texture2D SphereMap;

	public int OpenFeintID;

	public string GameCenterID;

	public string[] Commentators;

	public Color AmbientLight;

	public Texture RewardTexture;

	/// <summary>
	/// Parallel to HighShader and LowShader: entry i of each shader array names the shader for
	/// material i, so both arrays need at least as many entries as this one.
	/// </summary>
	public Material[] ChangeToVertexLit;

	public string[] HighShader;

	public string[] LowShader;

	public Light[] MakeVertexLit;

	public LayerMask LitMask;

	public LayerMask HighMask;

	public LayerMask MedMask;

	public LayerMask LowMask;

	public MirrorReflection[] ReflectionsLanes;

	public Color SpecColor;

	public Color MainColor;

	public LevelSettings()
	{
		AmbientLight = Color.gray;
		SpecColor = Color.black;
		MainColor = Color.gray;
	}

	public virtual void Awake()
	{
		if (QualitySettings.currentLevel == QualityLevel.Fantastic || QualitySettings.currentLevel == QualityLevel.Beautiful)
		{
			for (int i = 0; i < ChangeToVertexLit.Length; i++)
			{
				// Shader.Find returns null for an unknown name, so the material keeps its current
				// shader in that case. The colors below are still applied.
				if (Shader.Find(HighShader[i]))
				{
					ChangeToVertexLit[i].shader = Shader.Find(HighShader[i]);
				}
				ChangeToVertexLit[i].SetColor("_Color", MainColor);
				ChangeToVertexLit[i].SetColor("_SpecColor", SpecColor);
			}
			for (int i = 0; i < MakeVertexLit.Length; i++)
			{
				MakeVertexLit[i].cullingMask = LitMask;
			}
			for (int i = 0; i < ReflectionsLanes.Length; i++)
			{
				ReflectionsLanes[i].SetLayerMask(HighMask);
			}
		}
		else if (QualitySettings.currentLevel == QualityLevel.Fast || QualitySettings.currentLevel == QualityLevel.Fastest)
		{
			for (int i = 0; i < ChangeToVertexLit.Length; i++)
			{
				if (Shader.Find(LowShader[i]))
				{
					ChangeToVertexLit[i].shader = Shader.Find(LowShader[i]);
				}
			}
			for (int i = 0; i < ReflectionsLanes.Length; i++)
			{
				ReflectionsLanes[i].SetLayerMask(LowMask);
			}
		}
		else
		{
			for (int i = 0; i < ChangeToVertexLit.Length; i++)
			{
				if (Shader.Find(LowShader[i]))
				{
					ChangeToVertexLit[i].shader = Shader.Find(LowShader[i]);
				}
			}
			for (int i = 0; i < ReflectionsLanes.Length; i++)
			{
				ReflectionsLanes[i].SetLayerMask(MedMask);
			}
		}
	}

	public virtual void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
}
