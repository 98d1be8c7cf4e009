// Sharing to Facebook and Twitter (kept in the data folder's outbox by the posting stand-ins) and the
// scores reported to Game Center, through the player's scenes.
using System.IO;
using Player;
using UnityEngine;
using Xunit;

public class SharingTests
{
	/// <summary>
	/// LoadImage replaces the 1x1 placeholder's size with the decoded PNG's size, so width and
	/// height read back are those of the saved image.
	/// </summary>
	static Texture2D Png(string path)
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.LoadImage(File.ReadAllBytes(path));
		return tex;
	}

	[Fact]
	public void HighScoreShareButtonsPostTheAchievementsWithAScreenOf400Pixels()
	{
		// Posts land in an outbox folder inside the directory that Play.Start returns for the run.
		string outbox = Path.Combine(Play.Start("sharing"), "outbox");
		Play.Run("load highscore1", "wait 0.5", "press facebookbutton");
		// This is checked right after the press and before any wait, while the Facebook post is
		// still in progress.
		Assert.True(Commands.Find("loadingsprite").activeSelf);
		Assert.True(Commands.Find("fblogo").activeSelf);
		Play.Run("wait 3", "press twitterbutton", "wait 3");
		Assert.False(Commands.Find("loadingsprite").activeSelf);
		Assert.False(Commands.Find("twlogo").activeSelf);
		Assert.Equal("sharemsg: Share Successful\n", Commands.Show(Commands.Find("sharemsg")));
		// Post files are numbered in the order they were made, so Facebook, pressed first, is 001
		// and Twitter is 002.
		foreach (string post in new[] { "001-facebook", "002-twitter" }) {
			string message = File.ReadAllText(Path.Combine(outbox, post + ".txt"));
			Assert.StartsWith(" has rescued " + GameSettings.StarsRescued + " stars", message);
			Assert.EndsWith(GameSettings.TotalStarGained + " star points for constellation discovery", message);
			Assert.Equal(400, Png(Path.Combine(outbox, post + ".png")).width);
		}
	}

	[Fact]
	public void ShareFromTheGamePostsTheTypedMessageWithTheCapturedBand()
	{
		string outbox = Path.Combine(Play.Start("sharing"), "outbox");
		// The count is read after Start, so the assertion at the end checks only the change made
		// by this run.
		int shares = GameSettings.ShareCount;
		Play.Run("wait 1", "load loading", "wait 2", "press sharebutton", "wait 1.5");
		Texture shown = Commands.Find("sharescreenshot").GetComponent<UITexture>().material.mainTexture;
		Assert.Equal(320, shown.width);
		Play.Run("type sharemessage hello from the night sky", "press sharefacebook", "wait 1", "press sharetwitter", "wait 1");
		foreach (string post in new[] { "001-facebook", "002-twitter" }) {
			Assert.Equal("hello from the night sky", File.ReadAllText(Path.Combine(outbox, post + ".txt")));
			Texture2D image = Png(Path.Combine(outbox, post + ".png"));
			Assert.Equal(320, image.width);
			Assert.Equal(320, image.height);
		}
		// Each of the two delivered posts adds one.
		Assert.Equal(shares + 2, GameSettings.ShareCount);
	}

	// A post the service cannot deliver (the data folder's outbox is taken by a file) is not counted.
	[Fact]
	public void FailedShareFromTheGameIsNotCounted()
	{
		// This is the same outbox path the other tests read from, so the posting cannot write its
		// files there.
		File.WriteAllText(Path.Combine(Play.Start("sharing"), "outbox"), "");
		int shares = GameSettings.ShareCount;
		// These are the same steps as a successful share, so the outcome differs only by the
		// blocked outbox.
		Play.Run("wait 1", "load loading", "wait 2", "press sharebutton", "wait 1.5", "press sharefacebook", "wait 1", "press sharetwitter", "wait 1");
		Assert.Equal(shares, GameSettings.ShareCount);
	}

	[Fact]
	public void EmptyMessageSharesTheDefaultOne()
	{
		string outbox = Path.Combine(Play.Start("sharing"), "outbox");
		// Typing with no text leaves the message field empty before posting.
		Play.Run("wait 1", "load loading", "wait 2", "press sharebutton", "wait 1.5", "type sharemessage", "press sharetwitter", "wait 1");
		// Only one post is made, so it is numbered 001.
		Assert.StartsWith("a lovely photo from ", File.ReadAllText(Path.Combine(outbox, "001-twitter.txt")));
	}

	[Fact]
	public void GameOverReportsTheHighScoreAndAchievementsToGameCenter()
	{
		string dir = Play.Start("sharing");
		GameSettings.SetTutorialAllEnable(false);
		PreviewLabs.PlayerPrefs.SetInt("GameMode", 0);
		int difficulty = GameSettings.GetDifficulty();
		GameSettings.SetCurrentHighScore(GameSettings.GetCurrentHighScore(0) + 1234, 0);
		// The click at 320, 480 comes after a two-minute wait in the game.
		Play.Run("wait 1", "load loading", "wait 120", "click 320 480", "wait 5");
		// The board ID is one above the difficulty value, so difficulty 0 reports to ARCADE_DIFF1.
		Assert.Contains("score:ARCADE_DIFF" + (difficulty + 1) + "=" + GameSettings.GetHighScore(difficulty, 0), File.ReadAllLines(Path.Combine(dir, "gamecenter.txt")));
		// the high scores screen's button shows them
		StringWriter shown = new StringWriter();
		// The console is captured to read what the achievements button prints, and it is restored
		// before asserting.
		TextWriter console = System.Console.Out;
		System.Console.SetOut(shown);
		Play.Run("load highscore1", "wait 0.5", "press achievements");
		System.Console.SetOut(console);
		Assert.Contains("[game center]   RESCUE_100_STARS ", shown.ToString());
	}
}
