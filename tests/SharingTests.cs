// Sharing to Facebook and Twitter (kept in the data folder's outbox by the posting stand-ins) and the
// scores reported to Game Center, through the player's scenes.
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

public class SharingTests
{
	readonly Commands m_commands = new Commands();

	static string StartGame()
	{
		string dir = Path.Combine(Path.GetTempPath(), "sharing-" + Guid.NewGuid().ToString("N"));
		Program.Start(dir, 1);
		return dir;
	}

	void Run(params string[] lines)
	{
		foreach (string line in lines) m_commands.Run(line);
	}

	static int PngWidth(string path)
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.LoadImage(File.ReadAllBytes(path));
		return tex.width;
	}

	[Fact]
	public void HighScoreShareButtonsPostTheAchievementsWithAScreenOf400Pixels()
	{
		string outbox = Path.Combine(StartGame(), "outbox");
		Run("load highscore1", "wait 0.5", "press facebookbutton");
		Assert.True(Commands.Find("loadingsprite").activeSelf);
		Assert.True(Commands.Find("fblogo").activeSelf);
		Run("wait 3", "press twitterbutton", "wait 3");
		Assert.False(Commands.Find("loadingsprite").activeSelf);
		Assert.False(Commands.Find("twlogo").activeSelf);
		foreach (string post in new[] { "001-facebook", "002-twitter" }) {
			string message = File.ReadAllText(Path.Combine(outbox, post + ".txt"));
			Assert.StartsWith(" has rescued " + GameSettings.StarsRescued + " stars", message);
			Assert.EndsWith(GameSettings.TotalStarGained + " star points for constellation discovery", message);
			Assert.Equal(400, PngWidth(Path.Combine(outbox, post + ".png")));
		}
	}

	[Fact]
	public void ReportedHighScoreIsKeptByGameCenter()
	{
		string dir = StartGame();
		Run("wait 0.5");
		GameSettings.SetDifficulty(1);
		GameSettings.SetCurrentHighScore(GameSettings.GetCurrentHightScore(1) + 1234, 1);
		UnityEngine.Object.FindObjectOfType<StartScreenControl>().StartCoroutine(GameCenterScoreTool.UpdateGameCenterScores(0.1f));
		Run("wait 3");
		Assert.Contains("score:CLASSIC_DIFF2=" + GameSettings.GetHightScore(1, 1), File.ReadAllLines(Path.Combine(dir, "gamecenter.txt")));
	}
}
