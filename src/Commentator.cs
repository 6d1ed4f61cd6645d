/*
 * Loads one commentator's voice clips from Resources into a list per event category and plays a
 * random clip from a category on request. Init takes the folder name from the GameObject name, and
 * it must run before playback because LoadAll fills the lists. PlayAudio finds a list through
 * GetArray and plays one clip on this object's AudioSource. It then removes that clip so it does
 * not repeat, and reloads the folder once the list is empty. It returns the clip length so a
 * caller can time what follows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Commentator : MonoBehaviour {
	
	/// <summary>
	/// Each event has one list. A list is filled only from its matching subfolder and shrinks as
	/// its clips are played.
	/// </summary>
	private List<AudioClip > INTRO = new List<AudioClip>();	
	private List<AudioClip > STRIKE = new List<AudioClip>();
	private List<AudioClip > SPARE = new List<AudioClip>();
	private List<AudioClip > GUTTERBALL = new List<AudioClip>();
	private List<AudioClip > DOUBLE = new List<AudioClip>();
	private List<AudioClip > TURKEY = new List<AudioClip>();
	private List<AudioClip > ENDGREAT = new List<AudioClip>();
	private List<AudioClip > ENDGOOD = new List<AudioClip>();
	private List<AudioClip > ENDOK = new List<AudioClip>();
	private List<AudioClip > ENDBAD = new List<AudioClip>();
	private List<AudioClip > MISS = new List<AudioClip>();
	private List<AudioClip > MOST = new List<AudioClip>();
	private List<AudioClip > ONE = new List<AudioClip>();
	private List<AudioClip > FEW = new List<AudioClip>();
	private List<AudioClip > SPLIT = new List<AudioClip>();
	private List<AudioClip > SPLIT710 = new List<AudioClip>();
	private List<AudioClip > SPLITPICKUP = new List<AudioClip>();
	public string CommentatorName;

	public virtual void Init() {
		// The GameObject name selects the subfolder under Audio/COMMENTATORS, so a commentator
		// object must carry its folder's name.
		CommentatorName = this.name;

		Debug.Log("Load "+CommentatorName+" AudioClips.");
		LoadAll();
	}
	
	public virtual void LoadAll() {		
		LoadAudioClips("INTRO");
		LoadAudioClips("STRIKE");
		LoadAudioClips("SPARE");
		LoadAudioClips("GUTTERBALL");
		LoadAudioClips("DOUBLE");
		LoadAudioClips("TURKEY");
		LoadAudioClips("ENDGREAT");
		LoadAudioClips("ENDGOOD");
		LoadAudioClips("ENDOK");
		LoadAudioClips("ENDBAD");
		LoadAudioClips("MISS");
		LoadAudioClips("MOST");
		LoadAudioClips("ONE");
		LoadAudioClips("FEW");
		LoadAudioClips("SPLIT");
		LoadAudioClips("SPLIT710");
		LoadAudioClips("SPLITPICKUP");
	}
	
	public virtual void LoadAudioClips(string folder) {
		// Loads every AudioClip under Resources/Audio/COMMENTATORS/<name>/<folder>. Clips are
		// appended, so loading into a list that is not empty adds duplicates.
		UnityEngine.Object[] arr = Resources.LoadAll("Audio/COMMENTATORS/"+CommentatorName+"/"+folder, typeof(AudioClip));
		Debug.Log("Load Audio clips for : "+CommentatorName+" "+folder+" "+arr.Length);
		if(arr == null) {Debug.Log("arr is FD UP for "+folder); return;}
		
		for(int i=0; i<arr.Length; i++) {
			// Only exact upper-case folder names match. For any other string the clips are loaded
			// but none are stored.
			if(folder == "INTRO") INTRO.Add((AudioClip)arr[i]);
			else if(folder == "STRIKE") STRIKE.Add((AudioClip)arr[i]);
			else if(folder == "SPARE") SPARE.Add((AudioClip)arr[i]);
			else if(folder == "GUTTERBALL") GUTTERBALL.Add((AudioClip)arr[i]);
			else if(folder == "DOUBLE") DOUBLE.Add((AudioClip)arr[i]);
			else if(folder == "TURKEY") TURKEY.Add((AudioClip)arr[i]);
			else if(folder == "ENDGREAT") ENDGREAT.Add((AudioClip)arr[i]);
			else if(folder == "ENDGOOD") ENDGOOD.Add((AudioClip)arr[i]);
			else if(folder == "ENDOK") ENDOK.Add((AudioClip)arr[i]);
			else if(folder == "ENDBAD") ENDBAD.Add((AudioClip)arr[i]);
			else if(folder == "MISS") MISS.Add((AudioClip)arr[i]);
			else if(folder == "MOST") MOST.Add((AudioClip)arr[i]);
			else if(folder == "ONE") ONE.Add((AudioClip)arr[i]);
			else if(folder == "FEW") FEW.Add((AudioClip)arr[i]);
			else if(folder == "SPLIT") SPLIT.Add((AudioClip)arr[i]);
			else if(folder == "SPLIT710") SPLIT710.Add((AudioClip)arr[i]);
			else if(folder == "SPLITPICKUP") SPLITPICKUP.Add((AudioClip)arr[i]);
		}
	}
	
	/// <summary>
	/// Maps an event key to its list. Only the all-upper or all-lower spelling is accepted; any
	/// other key returns null.
	/// </summary>
	private List<AudioClip> GetArray(string folder) {		
		if(folder == "INTRO" || folder == "intro") {
			return(INTRO);
		}
		else if(folder == "STRIKE" || folder == "strike") {
			return(STRIKE);
		}
		else if(folder == "SPARE" || folder == "spare") {
			return(SPARE);
		}
		else if(folder == "GUTTERBALL" || folder == "gutterball") {
			return(GUTTERBALL);
		}
		else if(folder == "DOUBLE" || folder == "double") {
			return(DOUBLE);
		}
		else if(folder == "TURKEY" || folder == "turkey") {
			return(TURKEY);
		}
		else if(folder == "ENDGREAT" || folder == "endgreat") {
			return(ENDGREAT);
		}
		else if(folder == "ENDGOOD" || folder == "endgood") {
			return(ENDGOOD);
		}
		else if(folder == "ENDOK" || folder == "endok") {
			return(ENDOK);
		}
		else if(folder == "ENDBAD" || folder == "endbad") {
			return(ENDBAD);
		}
		else if(folder == "MISS" || folder == "miss") {
			return(MISS);
		}
		else if(folder == "MOST" || folder == "most") {
			return(MOST);
		}
		else if(folder == "ONE" || folder == "one") {
			return(ONE);
		}
		else if(folder == "FEW" || folder == "few") {
			return(FEW);
		}
		else if(folder == "SPLIT" || folder == "split") {
			return(SPLIT);
		}
		else if(folder == "SPLIT710" || folder == "split710") {
			return(SPLIT710);
		}
		else if(folder == "SPLITPICKUP" || folder == "splitpickup") {
			return(SPLITPICKUP);
		}
		
		return(null);
	}
	
	public virtual float PlayAudio(string s) {
		List<AudioClip> arr = GetArray(s);
		
		// Integer Random.Range excludes the max, so a non-empty list always yields a valid index.
		// An empty list gives Range(0, 0) = 0, the guard fails, and 0 is returned.
		int rndCnt = UnityEngine.Random.Range(0, arr.Count);
		
		if(rndCnt < arr.Count && arr.Count > 0) {
			AudioClip clip = arr[rndCnt];
			
			if(!clip) clip = arr[0];
			if(clip) {
				Debug.Log("PlayAudio "+s);
				audio.PlayOneShot(clip);
				// Removing the played clip means a list of 3 clips plays each clip once, in random
				// order. When Count reaches 0 the folder is reloaded; s is upper-cased so that a
				// lower-case key still matches LoadAudioClips.
				arr.RemoveAt(rndCnt);
				if(arr.Count == 0) LoadAudioClips(s.ToUpper());
			
				// The length in seconds, which CommentatorMgr uses as the delay before the next
				// commentator speaks.
				return(clip.length);
			}
		}
		return 0;
	}
}
