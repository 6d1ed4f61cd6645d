using UnityEngine;
using System.Collections;

//Class responsible for loading the default player pref data from a data file and inserting it into the
//player prefs system.
public class GutterballDataLoader : MonoBehaviour {
	//stores the default values seperated by lines
	string[] Data;
	
	string[] Keys;
	
	//stores the location of the data file
	public string DataLocation;
	
	//starts loading the data
	public virtual void Start () {
		StartCoroutine(Init());
	}
	
	//loads the data file and parses it once loaded.
	public virtual IEnumerator Init () {
		//in the editor, load the file from the data path
		WWW www = null;
		// In the editor the path is relative to the Assets folder; elsewhere DataLocation must be
		// a complete URL.
		if((Application.platform == RuntimePlatform.OSXEditor) || 
					(Application.platform == RuntimePlatform.WindowsEditor))
			www = new WWW(("file://" + Application.dataPath) + "/" + DataLocation);
		else
			www = new WWW(DataLocation);
		
		// loads our data file and delays the execution of the method till its finished
		yield return www;	
		Debug.Log(DataLocation + " file loaded, parsing data now");
		
		//call the function that will parse our data.
		ParseData (www.text);
	}
	
	/// <summary>
	/// Null until ParseData has run, which happens only after the download finishes.
	/// </summary>
	public virtual string[] GetDataKeys () {
		return Keys;
	}
	
	public virtual void ParseData (string data) {
		//cut our string into pieces, each piece is seperated by a new line
		string[] tmpData = data.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		int i=0;
				
		Keys = new string[tmpData.Length];
		
		for(i=0;i<tmpData.Length;i++) {
			string line = tmpData[i];
			
			//cut our string up using the seperator ':'
			string[] split = line.Split(':');
			// Each line needs a ':' and at least two comma-separated values.
			string key = split[0];
			
			//store our key in the keys array.
			Keys[i]=key;
			
			//split our values up using the seperator ','
			string[] values = split[1].Split(',');
			
			//insert the data into the player prefs database by combining the key and the first value into one string
			for(int k=0;k<values.Length;k++) {
				// The pref name is key plus the first value, holding the second. "Ball:Speed,12"
				// stores "BallSpeed" = "12"; values after the second are not stored.
				PlayerPrefs.SetString(key+values[0],values[1]);
				
				Debug.Log("Set Data Pref: "+key+values[0]+" : "+values[1]);
			}
		}
	}
}
