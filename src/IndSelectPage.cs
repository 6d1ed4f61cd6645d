using UnityEngine;
using System.Collections.Generic;

public class IndSelectPage : MonoBehaviour {
	
	UIStateToggleBtn BtnRef;
	BallSelection ParentPanel;
	
	public int PageIndex;
	
	/// <summary>
	/// Shared by all page buttons in Awake order; it is cleared rather than nulled, so it always
	/// exists.
	/// </summary>
	public static List<UIStateToggleBtn> PageInd = new List<UIStateToggleBtn>();

	// Use this for initialization
	public virtual void Awake () {
		ParentPanel = (BallSelection)GameObject.Find("BallSelect_Panel").GetComponent("BallSelection");
		
		BtnRef = (UIStateToggleBtn)GetComponent("UIStateToggleBtn");
		PageInd.Add(BtnRef);
	}
	
	/// <summary>
	/// Emptying on any page's destroy lets the next scene load refill the list from scratch.
	/// </summary>
	public virtual void OnDestroy() {
		//clear out our list
		PageInd.Clear();
	}
	
	public virtual void Start() {
		//set our selected states
		//if their is a selected page, load this with that page
		//otherwise just use defaults
		if(PlayerPrefs.HasKey("SelectedPage")) {
			if(gameObject.name==PlayerPrefs.GetString("SelectedPage")) {
				BtnRef.SetToggleState(1);				
			}
		} else {
			//the first page, set selected
			if(PageInd[0] == BtnRef) {
				BtnRef.SetToggleState(1);
			}
		}
	}
	
	public virtual void SetAllIndState(int s) {
		for(int i=0;i<PageInd.Count;i++) {
			PageInd[i].SetToggleState(s);	
		}
	}
	
	public virtual void ResetPage() {
		BtnRef.SetToggleState(0);	
	}
	
	public virtual void SelectPage () {
		UpdateSelection();
		
		ParentPanel.CurrentSelectedPage = PageIndex;
			
		//now update the label
		ParentPanel.UpdateSelectedPage();	
	}
	
	//here we check what state we should be in
	public virtual void UpdateSelection() {
		//if we're the selected page, be on
		if(gameObject.name==PlayerPrefs.GetString("SelectedPage")) {
			BtnRef.SetToggleState(1);
		} else {
			//otherwise be off
			BtnRef.SetToggleState(0);
		}
	}
}
