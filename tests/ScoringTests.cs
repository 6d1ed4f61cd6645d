/*
 * Feeds pin counts, one per ball, into a fresh PlayerCard, then checks the tenth frame's running
 * total.
 */
using Xunit;

public class ScoringTests
{
	// rolls a whole game through PlayerCard.SetScore / IncFrame as LevelController does
	static PlayerCard Play(params int[] rolls)
	{
		PlayerCard card = new PlayerCard();
		foreach (int pins in rolls)
		{
			string state = card.SetScore(pins);
			// Moves to the next frame unless SetScore says "Continue" or the card is on its last
			// frame.
			if (state != "Continue" && !card.LastFrame()) card.IncFrame();
		}
		card.UpdateAllFrames();
		return card;
	}

	[Fact]
	public void PerfectGameScores300AndAllSpareFivesScore150()
	{
		Assert.Equal(300, Play(10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10).FrameData[9].Score);
		// 21 balls make ten spares plus one bonus ball; each frame is 10 + 5 = 15, so ten frames
		// total 150.
		Assert.Equal(150, Play(5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5).FrameData[9].Score);
	}
}
