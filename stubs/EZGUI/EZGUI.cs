// Stands in for the EZGUI plug-in (Above and Beyond Software): text, toggle buttons, packed sprites and panel managers.
using UnityEngine;

// A text mesh: keeps its text; the size is measured in characters times characterSize.
[RequireComponent(typeof(Renderer))]
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public float characterSize = 1;
	public Camera renderCamera;
	public float TotalWidth, BaseHeight;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; CalcSize(); }
	}

	public void CalcSize()
	{
		string[] lines = text.Split('\n');
		int widest = 0;
		foreach (string line in lines) if (line.Length > widest) widest = line.Length;
		TotalWidth = widest * characterSize;
		BaseHeight = lines.Length * characterSize;
	}
}

public class DynamicFontSizeSpriteText : SpriteText { }

// A button that steps through its states; the scene may give it more than two.
[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(Collider))]
public class UIStateToggleBtn : MonoBehaviour
{
	public int stateCount = 2;
	public MonoBehaviour scriptWithMethodToInvoke;	// a tap calls this method of this script (when the button has a collider to tap)
	public string methodToInvoke = "";
	int state;

	public int StateNum { get { return state; } }
	public void SetToggleState(int s) { state = stateCount > 0 ? s % stateCount : 0; }
	public void ToggleState() { SetToggleState(state + 1); }
}

// A sprite with numbered animations; an animation other than the default (0) plays for animLength seconds, then the default resumes.
public class PackedSprite : MonoBehaviour
{
	public float animLength = 1;
	int anim;
	float left;

	public int CurAnimIndex { get { return anim; } }
	public void PlayAnim(int index) { anim = index; left = animLength; }

	public void Update()
	{
		if (anim != 0 && (left -= Time.deltaTime) <= 0) anim = 0;
	}
}

// Panels are the manager's child objects: bringing one in shows it and hides the others.
public class UIPanelManager : MonoBehaviour
{
	GameObject current;

	public GameObject CurrentPanel { get { return current; } }

	public void BringIn(string panelName) { BringInImmediate(panelName); }

	public void BringInImmediate(string panelName)
	{
		Transform panel = transform.Find(panelName);
		if (panel == null) { Debug.Log("UIPanelManager " + name + ": no panel " + panelName); return; }
		foreach (Transform child in transform) if (child != panel) child.gameObject.SetActiveRecursively(false);
		if (current != panel.gameObject || !current.active) panel.gameObject.SetActiveRecursively(true);
		current = panel.gameObject;
	}

	public void Dismiss()
	{
		foreach (Transform child in transform) child.gameObject.SetActiveRecursively(false);
		current = null;
	}
}

// A button that brings in a panel; the game only names the type.
public class UIBtnChangePanel : MonoBehaviour { }
