/*
 * Holds a property name (default _Emission), a start and end color, and a speed. Target starts at
 * 1; Enable sets it to 1 and Disabled sets it to 0.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorUpd : MonoBehaviour
{
	public string Property;

	public Color ColorSta;

	public Color ColorEnd;

	public float Speed;

	private float Cur;

	private float Target;

	public ColorUpd()
	{
		Property = "_Emission";
		Speed = 0.1f;
		Target = 1f;
	}

	public virtual void Awake()
	{
	}

	public virtual void Enable()
	{
		Target = 1;
	}

	public virtual void Disabled()
	{
		Target = 0;
	}
}
