/*
 * Scores one bowling frame by summing the entries of its owning PlayerCard's Sets list at the
 * indices held in ScoreIndex, plus the running total in PrevScore. Each roll is added through
 * AddScoreSet, which calls returnFrameState to classify the frame. Before the tenth frame, a
 * strike or spare claims the indices of the later bonus rolls. UpdateFrame skips indices that are
 * not rolled yet, so bonus points appear once those rolls exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Frame : System.Object {
	
	public int PrevScore;			// For use when calcing score in later frames
	public int Score;
	public List<int> ScoreIndex;	// Indices into the player's sets that count for this frame
	public List<SpriteText> CardFrame;
	public List<SpriteText> PersonalCardFrame;
	
	public PlayerCard PlayerCardObj;	// Object "owns" this
	public bool LastFrame;
	
	public string FrameState;
	public string FrameAward;
	
	public Frame(PlayerCard pc) {
		FrameState = string.Empty;
		FrameAward = string.Empty;
		PlayerCardObj = pc;
		ScoreIndex = new List<int>();
		CardFrame = new List<SpriteText>();
	}
	
	public virtual string AddScoreSet(int iset) {	// To add a player 1st set, strike etc..
		ScoreIndex.Add(iset);
		
		return returnFrameState(iset);
	}
	
	public virtual int GetScoreSet(int i) {
		return PlayerCardObj.Sets[ScoreIndex[i]];
	}
	
	/// <summary>
	/// Indices not yet rolled are skipped. For example, PrevScore 20 after a strike with one bonus
	/// roll of 4 gives 34 until the second bonus roll arrives.
	/// </summary>
	public virtual void UpdateFrame() {
		Score = PrevScore;
		for(int a = 0; a < ScoreIndex.Count; a++) {
			int i = ScoreIndex[a];
			if(i < PlayerCardObj.Sets.Count) {
				Score += PlayerCardObj.Sets[i];
			}
		}
	}
	
	public virtual string returnFrameState(int cset) {
		UpdateFrame();
		
		int first = ScoreIndex[0];
		int second = 0;
		FrameState = "Continue";
		
		// The tenth frame claims no bonus indices. Its extra rolls come in through AddScoreSet as
		// they are played, and FrameAward records whether a strike or spare earned them.
		if(LastFrame) {
			if(ScoreIndex.Count == 1) {
				if(PlayerCardObj.Sets[cset] == 10) {
					FrameState = "Strike";
					FrameAward = FrameState;
				}
			} else if(ScoreIndex.Count == 2) {
				second = ScoreIndex[1];
				Debug.Log("2 " + FrameAward);
				
				if(PlayerCardObj.Sets[first] + PlayerCardObj.Sets[second] == 10 &&
					GetScoreSet(0) != 10)
				{
					FrameState = "Spare";
					FrameAward = "Spare";
				} else if(PlayerCardObj.Sets[cset] == 10) {
					FrameState = "Strike";
				}
			} else if(ScoreIndex.Count == 3 && PlayerCardObj.Sets[cset] == 10) {
				FrameState = "Strike";
			}
		} else if(ScoreIndex.Count == 2) {
			if(PlayerCardObj.Sets[ScoreIndex[1]] != 0) {
				second = PlayerCardObj.Sets[ScoreIndex[1]];
			}
			
			// For example, rolls of 7 and 3 at sets 4 and 5 make a spare, so set 6 is claimed as
			// the bonus roll.
			if(PlayerCardObj.Sets[first] + second == 10) {
				FrameState = "Spare";
				ScoreIndex.Add(cset + 1);
			} else {
				FrameState = "FrameOver";
			}
		} else if(ScoreIndex.Count == 1 && PlayerCardObj.Sets[first] == 10) {
			FrameState = "Strike";
			ScoreIndex.Add(cset + 1);
			ScoreIndex.Add(cset + 2);
		}
		
		// FrameAward is set only by the first strike or spare and is not changed afterwards.
		if(!LastFrame && FrameAward == string.Empty) {
			if(FrameState == "Strike" || FrameState == "Spare") {
				FrameAward = FrameState;
			}
		}
		
		return FrameState;
	}
}
