/*
 * Keeps a paged ball picker in step with the saved preferences. SetPanel opens on the current
 * player's last ball. UpdateSelectedPage clamps the page, saves it as Page_<n>, and refreshes the
 * page buttons and the name label. SelectBall saves the page's ball as that player's last ball.
 */
using System;
using UnityEngine;

[Serializable]
public class BallSelection : MonoBehaviour
{
	// the balls, one a page (page button Page_<n> shows Balls[n])
	public string[] Balls = new string[] { "BowlingBall_17", "BowlingBall_3", "BowlingBall_19", "BowlingBall_23" };
	public int CurrentSelectedPage = 0;
	// scene (optional): shows the name of the page's ball
	public SpriteText BallName;

	public virtual void UpdateSelectedPage() {
		// A page past the end, such as 7 with four balls, becomes 3.
		CurrentSelectedPage = Mathf.Clamp(CurrentSelectedPage, 0, Balls.Length - 1);
		PlayerPrefs.SetString("SelectedPage", "Page_" + CurrentSelectedPage);
		foreach (UIStateToggleBtn btn in IndSelectPage.PageInd)
			if (btn)
				btn.SendMessage("UpdateSelection");
		if (BallName)
			BallName.Text = Balls[CurrentSelectedPage];
	}

	public virtual void SetPanel() {
		string ball = PlayerPrefs.GetString("User_" + PlayerPrefs.GetInt("CurrentPlayer") + "stLastBall");
		// A saved ball that is not in Balls gives IndexOf -1, so the picker falls back to page 0.
		CurrentSelectedPage = Mathf.Max(Array.IndexOf(Balls, ball), 0);
		UpdateSelectedPage();
	}

	public virtual void SelectBall() {
		PlayerPrefs.SetString("User_" + PlayerPrefs.GetInt("CurrentPlayer") + "stLastBall", Balls[CurrentSelectedPage]);
	}
}
