/*
 * Keeps one player's game as a list of roll values (Sets) and ten Frames that index into it; the
 * tenth Frame is flagged LastFrame. SetScore appends a roll, hands its global index to the current
 * frame, and updates the streak counters from the returned frame state. It then recomputes the
 * cumulative totals. IncFrame moves to the next frame and restarts the per-frame roll count. On
 * the tenth frame it instead reports whether the player's game has ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerCard : System.Object {
	
	public Frame[]				FrameData;
	public string				PlayerName;
	public int					PlayerPos;		// Game arena player 1, 2, 3
	public int					CurrentFrame;
	public int					CurrentSet;
	/// <summary>
	/// Counts rolls within the current frame, while CurrentSet indexes Sets across the whole game.
	/// </summary>
	public int					BaseCurrentSet;
	
	public int					StrikeStreak;	// # of Strikes in a row
	public int					MissStreak;		// Continuous miss
	public int					OpenFrameStreak;// Continuous Normal Open plays
	public int					NonOpenFrameStreak;// Continuous Spares and Strikes
	
	public GameObject FinalScoreCard;

	public bool					PlayerGameOver;
	
	public int					GoldenPins;
	public int					PrevGoldenPins;
	public int					TipNum;			// Which Dropout Tip# do we want to play?
	
	public int					NumStrikes = 0;
	public int					NumSpares = 0;
	
	public int					ID;				// The "Nth"/i of a multiplayer card
	
	public List<int>			Sets;
	Hashtable					ExtraData;		// time level completed, for example..
	
	public PlayerCard() {
		PlayerName = string.Empty;
		// Play can begin at a frame other than the first.
		CurrentFrame = LevelController.StartFrame;
		FrameData = new Frame[10];
		
		ExtraData = new Hashtable();
		Sets = new List<int>();
		
		for(int i = 0; i < 10; i++) {
			FrameData[i] = new Frame(this);
			if(i == 9) {
				FrameData[i].LastFrame = true;
			}
		}
	}
	
	/// <summary>
	/// Each frame takes the previous frame's Score as its PrevScore, in order, so the totals are
	/// cumulative. For example, if frame 0 totals 15 and frame 1 rolls 4 and 3, frame 1 shows 22.
	/// </summary>
	public virtual void UpdateAllFrames() {
		UpdateCurrentFrameScore();
		for(int f=0;f<FrameData.Length;f++) {
			if(f > 0) {
				FrameData[f].PrevScore = FrameData[f - 1].Score;
			}
			FrameData[f].UpdateFrame();
		}
	}
	
	public virtual int GetCurrentScore() {
		UpdateAllFrames();
		return FrameData[CurrentFrame].Score;
	}
	
	public virtual void UpdateCurrentFrameScore() {
		if(CurrentFrame > 0) {
			FrameData[CurrentFrame].PrevScore = FrameData[CurrentFrame - 1].Score;
		}
	}
	
	public virtual string SetScore(int iscore) {
		Sets.Add(iscore);
		
		string ret = FrameData[CurrentFrame].AddScoreSet(CurrentSet);
		CurrentSet += 1;
		BaseCurrentSet += 1;
		
		// The open and non-open streaks change only when a frame resolves, not between rolls
		// within a frame.
		if(ret != "Continue") {
			if(ret == "FrameOver") {
				OpenFrameStreak += 1;
			} else {
				OpenFrameStreak = 0;
			}
			
			
			if(ret == "Strike" || ret == "Spare") {
				NonOpenFrameStreak += 1;
			} else {
				NonOpenFrameStreak = 0;
			}
		}
		
		if(ret == "Strike") {
			StrikeStreak += 1;
		} else if(ret != "Continue") {
			StrikeStreak = 0;
		}
		
		// Counts zero rolls in a row, even across frame boundaries.
		if(iscore == 0) {
			MissStreak += 1;
		} else {
			MissStreak = 0;
		}		
		
		UpdateAllFrames();
		return ret;
	}
	
	public virtual bool IncFrame() {
		if(CurrentFrame < 9) {
			CurrentFrame += 1;
			BaseCurrentSet = 0;
			return true;
		}
		
		// At frame 9 there is no next frame, so the result instead tells whether the tenth frame
		// is finished.
		return (FrameData[CurrentFrame].LastFrame && 
			IsPlayerGameOver());
	}
	
	public virtual bool LastFrame() {
		return FrameData[CurrentFrame].LastFrame;
	}
	public virtual bool IsPlayerGameOver() {
		if(FrameData[CurrentFrame].LastFrame) {
			switch(FrameData[CurrentFrame].FrameAward) {
				case "Strike":
				case "Spare":
					// A strike or spare in the tenth frame grants a third roll. For example, 10,
					// 3, 4 ends after three rolls, while 6, 2 ends after two. Once set,
					// PlayerGameOver stays true.
					if(BaseCurrentSet == 3) {
						PlayerGameOver = true;
					}
				break;
				
				default:
					if(BaseCurrentSet == 2) {
						PlayerGameOver = true;
					}
				break;
			}
			
			if(PlayerGameOver) {
				Debug.Log ("Player " + PlayerName + " game over.");
			}
		}
		
		return PlayerGameOver;
	}
}
