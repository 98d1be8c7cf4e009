// The title screen, the loading screen and the main menu, through the player's scenes.
using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests read the game's console output through Log: lines tagged "[scene]", "[audio]" and "[open
/// url]".
/// </summary>
public class MenuTests
{
	// What the game prints while the action runs.
	static string[] Log(Action action)
	{
		// The old writer is put back in the finally block, so a throwing action does not leave
		// later output going into this log.
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(was);
		}
		// Trimming '\r' makes "\r\n" line ends compare the same as "\n" ones.
		return log.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
	}

	[Fact]
	public void TapOnTitleLeadsThroughTheMenuToTheArcadeGame()
	{
		string[] log = Log(() => {
			Play.Start("menu");
			// GameMode is set to 2 first, so the 0 that arcade stores can be seen.
			PreviewLabs.PlayerPrefs.SetInt("GameMode", 2);
			Play.Run("wait 2", "click 320 480", "wait 3", "press arcade", "wait 2");
		});
		// Only scene loads are kept; lines starting "[scene] no builder" are left out.
		string[] scenes = log.Where(l => l.StartsWith("[scene] ") && !l.StartsWith("[scene] no builder")).ToArray();
		Assert.Equal(new[] { "[scene] start", "[scene] loading0", "[scene] mainmenu", "[scene] loading" }, scenes);
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("GameMode"));
		Assert.Contains("GameMode:int:0", Play.Prefs());
	}

	[Fact]
	public void TapBeforeTheIntroEndsIsIgnored()
	{
		Play.Start("menu");
		// The click comes at 0.5 s, before the intro ends (the test above waits 2 s), so the title
		// scene stays.
		Play.Run("wait 0.5", "click 320 480", "wait 3");
		Assert.Equal("start", Application.loadedLevelName);
	}

	// A flash stopped on the title returns its text to opaque on screen, and the text flashes no more.
	[Fact]
	public void StoppedFlashLeavesTheTitleTextOpaque()
	{
		Play.Start("menu");
		tk2dTextMesh text = Commands.Find("starttext").GetComponent<tk2dTextMesh>();
		AlphaAnimator title = AlphaAnimator.getAnimatorComponent(Commands.Find("StartScreen"));
		// The flash is stopped at 0.4 s, partway through its one second, and the text is checked
		// 0.3 s later.
		title.flash(1.0f);
		Play.Run("wait 0.4");
		title.stopAnimation();
		Play.Run("wait 0.3");
		Assert.Equal(1f, text.getShownColor().a);
	}

	[Theory]
	[InlineData("classical", 1, "loading")]
	[InlineData("music", 2, "loading")]
	[InlineData("constellation", 3, "ConstellationLevelSelect")]
	[InlineData("freeconstellation", 3, "loading")]
	public void ModeButtonStoresItsModeAndLoadsItsScene(string button, int mode, string scene)
	{
		Play.Start("menu");
		Play.Run("load mainmenu");
		// Both values are set to ones no button stores, so any change made by the press can be
		// seen.
		PreviewLabs.PlayerPrefs.SetInt("GameMode", -5);
		PreviewLabs.PlayerPrefs.SetInt("ConstellationLevel", 7);
		Play.Run("press " + button, "wait 0.5");
		// 0.5 s after the press the menu is still shown; the scene changes within the next 0.5 s.
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Play.Run("wait 0.5");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(mode, PreviewLabs.PlayerPrefs.GetInt("GameMode"));
		// Only freeconstellation resets the level, to -1; the other buttons leave the 7.
		Assert.Equal(button == "freeconstellation" ? -1 : 7, PreviewLabs.PlayerPrefs.GetInt("ConstellationLevel"));
	}

	[Fact]
	public void CreditsToggleAndBlockTheMainButtons()
	{
		Play.Start("menu");
		Play.Run("load mainmenu");
		GameObject credits = Commands.Find("creditsscreen");
		Assert.False(credits.activeSelf);
		// Audio is turned on so that the click sound is logged.
		GameSettings.setEnableAudio(true);
		string[] log = Log(() => Play.Run("press credits"));
		Assert.Contains(log, l => l.StartsWith("[audio] play click on credits"));
		Assert.True(credits.activeSelf);
		Assert.Contains("creditstitle: Credits", Commands.Show(credits));
		Assert.False(Commands.Find("arcade").GetComponent<tk2dButton>().enabled);
		// GameMode -5 staying put after the press shows that the blocked arcade button did
		// nothing.
		PreviewLabs.PlayerPrefs.SetInt("GameMode", -5);
		Play.Run("press arcade", "wait 1");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Equal(-5, PreviewLabs.PlayerPrefs.GetInt("GameMode"));
		Play.Run("press credits");
		Assert.False(credits.activeSelf);
		Assert.True(Commands.Find("arcade").GetComponent<tk2dButton>().enabled);
	}

	[Fact]
	public void RateAndVisitOpenTheirAddresses()
	{
		Play.Start("menu");
		Play.Run("load mainmenu");
		// AppRate starts at 0, so its change to 1 shows that the rate press recorded it.
		PreviewLabs.PlayerPrefs.SetInt("AppRate", 0);
		string[] urls = Log(() => Play.Run("press rate", "press visitus")).Where(l => l.StartsWith("[open url] http://")).ToArray();
		Assert.Equal(2, urls.Length);
		Assert.EndsWith("/appurlfree.php", urls[0]);
		// The visit address is a prefix of the rate address.
		Assert.StartsWith(urls[1], urls[0]);
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("AppRate"));
	}
}
