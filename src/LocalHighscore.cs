/*
 * Keeps fixed-length score tables in PlayerPrefs for each level, in all-time ("A") and daily ("D")
 * variants, and renders one table into text fields. Awake reads the level list, wipes daily tables
 * on a new day and seeds all-time tables once. SubmitScore inserts scores, and the mode and
 * navigation methods pick a level and variant, then redraw through UpdateScoreTable and
 * BuildHighScore. Entries use keys of rank, "Score" or "ScoreName", level id and mode letter.
 */
using System;
using UnityEngine;


[Serializable]
public class LocalHighscore : MonoBehaviour
{
	public int HighScoreCount;

	public SpriteText ScoreField;

	public SpriteText NameField;

	public SpriteText TitleName;

	public SpriteText LaneSub;

	private string ModeDisplay;

	private int CurHighScore;

	private string[] Levels;

	private string[] LevelsName;

	public GameObject PrevBtn;

	public GameObject NextBtn;

	public LocalHighscore()
	{
		HighScoreCount = 10;
		ModeDisplay = "A";
	}

	public virtual void Awake()
	{
		ParseData();
		ClearDayTable();
		ClearAllTimeTable();
	}

	/// <summary>
	/// Each line of the Levels text resource reads id:key=name,...: the part before the colon is
	/// the id, and the value after '=' in the first comma field is the display name, so
	/// "L1:name=Lotus,x=1" gives L1 and Lotus. A line lacking ':' or '=', including an empty one
	/// after a final newline, throws IndexOutOfRangeException.
	/// </summary>
	public virtual void ParseData()
	{
		TextAsset file = Resources.Load("Levels", typeof(TextAsset)) as TextAsset;
		string fulltext = file.text;
		string[] split = fulltext.Split('\n');
		Levels = new string[split.Length];
		LevelsName = new string[split.Length];
		for (int i = 0; i < split.Length; i++)
		{
			string[] temp = split[i].Split(':');
			string[] fields = temp[1].Split(',');
			string[] namePair = fields[0].Split('=');
			Levels[i] = temp[0];
			LevelsName[i] = namePair[1];
		}
	}

	/// <summary>
	/// Runs when the stored day-of-year number differs from today's. Every daily table then gets
	/// zero scores and empty names, which BuildHighScore shows as no scores.
	/// </summary>
	public virtual void ClearDayTable()
	{
		int currentDayOfYear = DateTime.Now.DayOfYear;
		if (!PlayerPrefs.HasKey("CurrentDay") || PlayerPrefs.GetInt("CurrentDay") != currentDayOfYear)
		{
			Debug.Log("Clearing daily score table");
			for (int i = 0; i < Levels.Length; i++)
			{
				string levelTemp = Levels[i] + "D";
				for (int j = 0; j < HighScoreCount; j++)
				{
					PlayerPrefs.SetInt(j + "Score" + levelTemp, 0);
					PlayerPrefs.SetString(j + "ScoreName" + levelTemp, string.Empty);
				}
			}
			PlayerPrefs.SetInt("CurrentDay", currentDayOfYear);
		}
	}

	/// <summary>
	/// Seeds each all-time table until the DefautScoresSet flag is stored, using GetPresetScore
	/// values (100 down to 10 for ranks 0 to 9) and random preset names.
	/// </summary>
	public virtual void ClearAllTimeTable()
	{
		if (!PlayerPrefs.HasKey("DefautScoresSet") || PlayerPrefs.GetInt("DefautScoresSet") != 1)
		{
			Debug.Log("Clearing all time score table");
			for (int i = 0; i < Levels.Length; i++)
			{
				string levelTemp = Levels[i] + "A";
				for (int j = 0; j < HighScoreCount; j++)
				{
					PlayerPrefs.SetInt(j + "Score" + levelTemp, GetPresetScore(j));
					PlayerPrefs.SetString(j + "ScoreName" + levelTemp, GetPreset(j));
				}
			}
			PlayerPrefs.SetInt("DefautScoresSet", 1);
		}
	}

	/// <summary>
	/// Inserts into a table kept in descending order and returns the 0-based rank, or -1. Each
	/// replaced entry is carried down one rank: inserting 85 into 100, 90, 80, 70 stores 85 at rank
	/// 2 and shifts 80 and 70 down. Whatever is carried past the last rank is dropped. The
	/// comparison is strict, so a tie ranks below the existing score.
	/// </summary>
	public virtual int SubmitScore(string name, int score, string table)
	{
		int tempScore = score;
		string tempName = name;
		int holdScore = 0;
		string holdName = null;
		int placement = -1;
		for (int i = 0; i < HighScoreCount; i++)
		{
			if (PlayerPrefs.HasKey(i + "Score" + table))
			{
				if (PlayerPrefs.GetInt(i + "Score" + table) < tempScore)
				{
					holdScore = PlayerPrefs.GetInt(i + "Score" + table);
					holdName = PlayerPrefs.GetString(i + "ScoreName" + table);
					PlayerPrefs.SetInt(i + "Score" + table, tempScore);
					PlayerPrefs.SetString(i + "ScoreName" + table, tempName);
					tempScore = holdScore;
					tempName = holdName;
					if (placement == -1)
					{
						placement = i;
					}
				}
				continue;
			}
			PlayerPrefs.SetInt(i + "Score" + table, tempScore);
			PlayerPrefs.SetString(i + "ScoreName" + table, tempName);
			tempScore = 0;
			tempName = string.Empty;
		}
		Debug.Log("Submit All Time Local Highscore: " + name + " " + score + " " + table + " hl:" + placement);
		return placement;
	}

	public virtual string GetPreset(int index)
	{
		// The index argument is overwritten. Random.Range with int bounds returns 1 to 9, so the
		// name is random and 9 falls to the default case.
		index = UnityEngine.Random.Range(1, 10);
		return index switch
		{
			0 => "Lebowski", 
			1 => "Skunk", 
			2 => "RoboRex", 
			3 => "FastFox", 
			4 => "Mighty Max", 
			5 => "Badman", 
			6 => "Jonas", 
			7 => "Helen", 
			8 => "Walt", 
			_ => "Dude", 
		};
	}

	public virtual int GetPresetScore(int index)
	{
		return index switch
		{
			0 => 100, 
			1 => 90, 
			2 => 80, 
			3 => 70, 
			4 => 60, 
			5 => 50, 
			6 => 40, 
			7 => 30, 
			8 => 20, 
			_ => 10, 
		};
	}

	public virtual void BuildHighScore(SpriteText namefield, SpriteText scorefield)
	{
		string level = Levels[CurHighScore];
		string table = level + ModeDisplay;
		string highlights = PlayerPrefs.GetString("ScoreHighlights" + ModeDisplay);
		int[] scorehighlights = new int[HighScoreCount];
		// Highlights are comma-separated ranks saved under ScoreHighlights plus the mode, used
		// only when ScoreHighlightsLevel matches this level. Ranks outside 0..HighScoreCount-1 are
		// ignored, and a non-numeric entry makes int.Parse throw.
		if (level == PlayerPrefs.GetString("ScoreHighlightsLevel") && highlights != string.Empty)
		{
			string[] split = highlights.Split(',');
			for (int i = 0; i < split.Length; i++)
			{
				if (!string.IsNullOrEmpty(split[i]))
				{
					int temp = int.Parse(split[i]);
					print(highlights + " " + temp);
					if (temp >= 0 && temp < HighScoreCount)
					{
						scorehighlights[temp] = 1;
					}
				}
			}
		}
		namefield.Text = string.Empty;
		scorefield.Text = string.Empty;
		// A cleared daily table has rank 0 stored with an empty name.
		if (PlayerPrefs.HasKey("0Score" + table) && PlayerPrefs.GetString("0ScoreName" + table) == string.Empty)
		{
			namefield.Text = "No scores today.";
			return;
		}
		for (int i = 0; i < HighScoreCount; i++)
		{
			if (PlayerPrefs.HasKey(i + "Score" + table) && PlayerPrefs.GetString(i + "ScoreName" + table) != string.Empty)
			{
				if (scorehighlights[i] != 0)
				{
					namefield.Text = namefield.Text + UnityEngine.Color.yellow;
					scorefield.Text = scorefield.Text + UnityEngine.Color.yellow;
				}
				else
				{
					namefield.Text = namefield.Text + UnityEngine.Color.white;
					scorefield.Text = scorefield.Text + UnityEngine.Color.white;
				}
				scorefield.Text += PlayerPrefs.GetInt(i + "Score" + table) + "\n";
				// Ranks 1 to 9 are followed by three spaces, rank 10 onward by one.
				if (i >= 9)
				{
					namefield.Text += i + 1 + ". " + PlayerPrefs.GetString(i + "ScoreName" + table) + "\n";
				}
				else
				{
					namefield.Text += i + 1 + ".   " + PlayerPrefs.GetString(i + "ScoreName" + table) + "\n";
				}
			}
		}
	}

	public virtual void SetCurrentTable(string table)
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			if (table == Levels[i])
			{
				CurHighScore = i;
				break;
			}
		}
	}

	public virtual void SetAllTimeMode()
	{
		ModeDisplay = "A";
		LaneSub.Text = "All-Time";
		UpdateScoreTable();
	}

	public virtual void SetDailyMode()
	{
		ModeDisplay = "D";
		LaneSub.Text = "Today";
		UpdateScoreTable();
	}

	public virtual void UpdateScoreTable()
	{
		Debug.Log("UpdateScoreTable");
		PlayerPrefs.SetString("Mode", "Leaderboard");
		if (CurHighScore == 0)
		{
			PrevBtn.SetActiveRecursively(false);
			NextBtn.SetActiveRecursively(true);
		}
		else if (CurHighScore == Levels.Length - 1)
		{
			NextBtn.SetActiveRecursively(false);
			PrevBtn.SetActiveRecursively(true);
		}
		else
		{
			NextBtn.SetActiveRecursively(true);
			PrevBtn.SetActiveRecursively(true);
		}
		TitleName.Text = LevelsName[CurHighScore];
		BuildHighScore(NameField, ScoreField);
	}

	public virtual void NextHighScoreTable()
	{
		if (CurHighScore < Levels.Length - 1)
		{
			CurHighScore++;
		}
		UpdateScoreTable();
	}

	public virtual void PrevHighScoreTable()
	{
		if (CurHighScore > 0)
		{
			CurHighScore--;
		}
		UpdateScoreTable();
	}
}
