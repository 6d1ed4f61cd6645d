/*
 * Shows one achievement entry. SetBadge loads the icon named after the object and applies the
 * earned text and colours. GrayOut then swaps in a blank icon, a gray bar and the not-earned text,
 * so callers run SetBadge first.
 */
using UnityEngine;

using Object = UnityEngine.Object;

[System.Serializable]
public class Badge : MonoBehaviour {

	public SpriteText Title;
	public SpriteText Desc;
	
	public string EarnedInfo;
	public string NonEarnedInfo;
	
	public GameObject Bar;
	public GameObject Icon;
	
	public void SetBadge() {
		
		string bID = gameObject.name;
		
		Icon.renderer.material.mainTexture = Resources.Load("Textures/"+bID, typeof(Texture2D)) as Texture2D;
		Desc.Text = EarnedInfo;
		
		Desc.CalcSize();
	
		Bar.renderer.material.color = new Color(0,0.043137256f,0.3647059f,1);
		Icon.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1);
	}
	
	public void GrayOut() {
		Bar.renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 1);
		
		Icon.renderer.material.mainTexture = Resources.Load("Textures/blank", typeof(Texture2D)) as Texture2D;
		Desc.Text = NonEarnedInfo;
	
		Desc.CalcSize();
	}
}
