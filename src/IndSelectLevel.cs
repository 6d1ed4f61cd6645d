using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Toggle states used here: 0 unlocked and unselected, 1 unlocked and selected, 2 locked and
/// unselected, 3 locked and selected.
/// </summary>
public class IndSelectLevel : MonoBehaviour {
	
	UIStateToggleBtn BtnRef;
	Main_Menu MenuRef;
	
	public int LevelIndex;
	
	/// <summary>
	/// Shared by every level button in Awake order, so index 0 is the first button to wake.
	/// </summary>
	public static List<UIStateToggleBtn> LevelInd;

	// Use this for initialization
	public virtual void Awake () {
		MenuRef = (Main_Menu)GameObject.Find("Menu System").GetComponent("Main_Menu");
		
		BtnRef = (UIStateToggleBtn)GetComponent("UIStateToggleBtn");
		// Recreated here because OnDestroy sets it to null.
		if(LevelInd == null)
			LevelInd = new List<UIStateToggleBtn>();
		LevelInd.Add(BtnRef);
	}
	
	/// <summary>
	/// When any button is destroyed the whole list is dropped, so the next scene load starts a
	/// fresh list.
	/// </summary>
	public virtual void OnDestroy() {
		//clear our our list
		if(LevelInd != null)
			LevelInd = null;
	}
	
	public virtual void Start() {
		//set our selected states
		//if their is a selected level, load this with that level
		//otherwise just use defaults
		
		if(PlayerPrefs.HasKey("SelectedLevel")) {
			if(gameObject.name == PlayerPrefs.GetString("SelectedLevel")) {
				if(PlayerPrefs.HasKey(gameObject.name + "Purchased")) {
					BtnRef.SetToggleState(1);
				} else {
					BtnRef.SetToggleState(3);	
				}
			} 					
		} else {
			//the first level, check if its the first page
			if(LevelInd[0] == BtnRef) {
				// With no saved selection only the first registered button shows as selected.
				if(PlayerPrefs.HasKey(gameObject.name + "Purchased")) {
					BtnRef.SetToggleState(1);
				} else {
					BtnRef.SetToggleState(3);	
				}
			}
		}
	}
	
	public virtual void SetAllIndState(int s) {
		for(int i=0;i<LevelInd.Count;i++) {
			LevelInd[i].SetToggleState(s);	
		}
	}
	
	public virtual void SelectLevel () {
		UpdateSelection();
		
		MenuRef.CurrentSelectedLevel = LevelIndex;
			
		//now update the label
		MenuRef.UpdateSelectedLevel();	
	}
	
	//here we check what state we should be in
	public virtual void UpdateSelection() {
				
		//if we're the selected level, be on
		if(gameObject.name == PlayerPrefs.GetString("SelectedLevel")) {			
			//but only if we're unlocked.
			if(PlayerPrefs.HasKey(gameObject.name + "Purchased")) {
				BtnRef.SetToggleState(1);
			} else {
				BtnRef.SetToggleState(3);	
			}
		} else {
			//we're not selected, if we're unlocked, be off
			if(PlayerPrefs.HasKey(gameObject.name + "Purchased")) {
				BtnRef.SetToggleState(0);
			} else {
				BtnRef.SetToggleState(2);	
			}
		}
	}
}
