/*
 * Coroutines that wait half a second, bring "Left_Panel" in, show CurrentName on the pin indicator
 * and move the level meter in, for either a player or frame reset.
 */
using UnityEngine;

using System.Collections;

public class LeftPanel : MonoBehaviour {
	
	public UIPanelManager PanelMgr;
	public DynamicFontSizeSpriteText PinIndicatorName;
	public string CurrentName;
	
	public LevelController LevelControl;
	
	public virtual IEnumerator ResetPlayer()
	{
		yield return new WaitForSeconds(0.5f);
		
		PanelMgr.BringIn("Left_Panel");
		PinIndicatorName.Text = CurrentName;
		
		LevelControl.MoveMeterIn();
	}
	
	public virtual IEnumerator ResetFrame() {
		yield return new WaitForSeconds(0.5f);
		PanelMgr.BringIn("Left_Panel");
		PinIndicatorName.Text = CurrentName;
		
		LevelControl.MoveMeterIn();
	}
	
	public virtual void Main() {
	}
}
