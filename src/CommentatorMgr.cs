/*
 * Creates one Commentator per configured name and, for each game event, has them speak one after
 * another. Every event method resets CurComm to the first commentator, stores the event key in
 * CurState and calls StartPlaying. StartPlaying plays the current commentator's clip and
 * re-invokes itself after that clip's length. Until Init has run, StartPlaying does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class CommentatorMgr : MonoBehaviour {

	public string[] CommentatorsRef;
	private Commentator[] Commentators;
	private int CurComm = 0;
	private string CurState = "";
	private float CurLength = 0;

	public virtual void Init() {
		// Each name becomes a new GameObject, whose name Commentator.Init uses as its clip folder.
		// The AudioSource is added because PlayAudio plays through it.
		Commentators = new Commentator[CommentatorsRef.Length];
		for(int i=0; i<CommentatorsRef.Length; i++) {
			GameObject go = new GameObject(CommentatorsRef[i]);
			go.AddComponent("Commentator");
			go.AddComponent("AudioSource");
			Commentators[i] = (Commentator)go.GetComponent("Commentator");
			Commentators[i].Init();
		}
	}
	
	public virtual void StrikeAudio() {
		Debug.Log("Play Strike Commentator Sounds. ");
		CurComm = 0;
		CurState = "STRIKE";
		StartPlaying();
	}
	
	public virtual void SpareAudio() {
		Debug.Log("Play Spare Commentator Sounds. ");
		CurComm = 0;
		CurState = "SPARE";
		StartPlaying();
	}
	
	public virtual void Intro() {
		Debug.Log("Play Intro Commentator Sounds. ");
		CurComm = 0;
		CurState = "INTRO";
		StartPlaying();
	}
	
	
	public virtual void Gutterball() {
		CurComm = 0;
		CurState = "GUTTERBALL";
		StartPlaying();
	}
	
	public virtual void Double() {
		CurComm = 0;
		CurState = "DOUBLE";
		StartPlaying();
	}
	
	public virtual void Turkey() {
		CurComm = 0;
		CurState = "TURKEY";
		StartPlaying();
	}
		
	public virtual void ENDGOOD() {
		CurComm = 0;
		CurState = "ENDGOOD";
		StartPlaying();
	}

	public virtual void ENDGREAT() {
		CurComm = 0;
		CurState = "ENDGREAT";
		StartPlaying();
	}
	
	public virtual void ENDOK() {
		CurComm = 0;
		CurState = "ENDOK";
		StartPlaying();
	}
	
	public virtual void ENDBAD() {
		CurComm = 0;
		CurState = "ENDBAD";
		StartPlaying();
	}
	
	public virtual void Miss() {
		CurComm = 0;
		CurState = "MISS";
		StartPlaying();
	}

	public virtual void Most() {
		CurComm = 0;
		CurState = "MOST";
		StartPlaying();
	}
	
	public virtual void One() {
		CurComm = 0;
		CurState = "ONE";
		StartPlaying();
	}
	
	public virtual void Few() {
		CurComm = 0;
		CurState = "FEW";
		StartPlaying();
	}
	
	public virtual void SPLIT() {
		CurComm = 0;
		CurState = "SPLIT";
		StartPlaying();
	}
	
	public virtual void SPLIT710() {
		CurComm = 0;
		CurState = "SPLIT710";
		StartPlaying();
	}
	
	public virtual void SPLITPICKUP() {
		CurComm = 0;
		CurState = "SPLITPICKUP";
		StartPlaying();
	}

	public virtual void StartPlaying() {
		CancelInvoke("StartPlaying"); // a new event ends the chain of the last one
		if(Commentators == null) return;
		// PlayerPrefs.GetInt returns 0 for a missing key, so commentary stays off until COMM holds
		// a non-zero value.
		if(PlayerPrefs.GetInt("COMM") == 0) return;
		if(CurComm < Commentators.Length) {
			// With two commentators and a 2.5 s first clip, the second speaks 2.5 s later; once
			// CurComm reaches 2, no further invoke is queued. A category with no clip returns 0,
			// so the next commentator is scheduled with no delay.
			CurLength = Commentators[CurComm].PlayAudio(CurState);
			CurComm++;
			Invoke("StartPlaying", CurLength);
		}
	}
}
