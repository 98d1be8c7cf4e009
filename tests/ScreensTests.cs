// The options, settings controls, high scores and tutorial screens, through the player's scenes.
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs on a fresh data folder, either through Open or through Play.Start, and reads
/// settings back from GameSettings, the buttons and the stored preferences file.
/// </summary>
public class ScreensTests
{
	static void Load(string scene)
	{
		Play.Run("load " + scene);
		// Lets 1.5 seconds pass after the load before a test looks at the scene.
		Commands.Wait(1.5f);
	}

	static void Open(string scene)
	{
		Play.Start("screens");
		Load(scene);
	}

	static bool State(string button)
	{
		return Commands.Find(button).GetComponent<ButtonStateChanger>().getState();
	}

	/// <summary>
	/// The whole file as one string, so Contains looks for the text anywhere in it, unlike
	/// Play.Prefs, which gives lines.
	/// </summary>
	static string Prefs()
	{
		return File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
	}

	[Fact]
	public void OptionsToggleButtonsStoreAndShowTheirState()
	{
		Open("options1");
		bool audio = GameSettings.GetEnableAudio(), vibrate = GameSettings.GetEnableVibrate();
		Play.Run("press music");
		Play.Run("press vibrate");
		Assert.Equal(!audio, GameSettings.GetEnableAudio());
		Assert.Equal(!vibrate, GameSettings.GetEnableVibrate());
		Assert.Equal(!audio, State("music"));
		Assert.Equal(!vibrate, State("vibrate"));
		// The label shows the new state: audio that was on reads "off" after the press.
		Assert.Equal(audio ? "off" : "on", Play.Text("music", "text"));
		// bool.ToString gives "True" or "False", the form the preferences file uses.
		Assert.Contains("GameEnableAudio:bool:" + !audio, Prefs());
		Assert.Contains("GameEnableVibrate:bool:" + !vibrate, Prefs());
	}

	[Theory]
	[InlineData("easy", 0)]
	[InlineData("medium", 1)]
	[InlineData("hard", 2)]
	public void OptionsDifficultyButtonsStoreTheirLevel(string button, int difficulty)
	{
		Open("options1");
		Play.Run("press " + button);
		Assert.Equal(difficulty, GameSettings.GetDifficulty());
		Assert.Contains("GameDifficulty:int:" + difficulty, Prefs());
		// Exactly one of the three buttons is on, the one that was pressed.
		Assert.Equal(new[] { difficulty == 0, difficulty == 1, difficulty == 2 }, new[] { State("easy"), State("medium"), State("hard") });
	}

	[Theory]
	[InlineData("slow", 0)]
	[InlineData("fast", 1)]
	public void OptionsSpeedButtonsStoreTheirSpeedAndBackLeaves(string button, int speed)
	{
		Open("options1");
		Play.Run("press " + button);
		Assert.Equal(speed, GameSettings.GameSpeed);
		Assert.Contains("GameSpeed:int:" + speed, Prefs());
		Assert.Equal(new[] { speed == 0, speed == 1 }, new[] { State("slow"), State("fast") });
		Play.Run("press back");
		// The back button leaves only after a delay, so the test waits 1.2 s before checking the
		// scene.
		Commands.Wait(1.2f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsListSliderAndToggleStoreTheirValuesAndDoneSavesThem()
	{
		Open("options1");
		bool vibrate = GameSettings.GetEnableVibrate(), tutorial = GameSettings.GetTutorialAllEnable();
		Play.Run("press vibratetoggle");
		Play.Run("press tutorialtoggle");
		Assert.Equal(!vibrate, GameSettings.GetEnableVibrate());
		Assert.Equal(!tutorial, GameSettings.GetTutorialAllEnable());
		Assert.Equal(tutorial ? "off" : "on", Commands.Find("tutorialtoggle").transform.Find("Label").GetComponent<UILabel>().text);
		// The choice always differs from the current level: hard when it is easy or medium, easy
		// when it is hard.
		string other = GameSettings.GetDifficulty() == 2 ? "easy" : "hard";
		Play.Run("select difficultylist " + other);
		Assert.Equal(other == "hard" ? 2 : 0, GameSettings.GetDifficulty());
		Play.Run("slide soundvolume 0.3");
		Assert.Equal(0.3f, GameSettings.SoundVolume, 3);
		Assert.Equal(0.3f, NGUITools.soundVolume, 3);
		// The slider's value goes at once to the setting, to NGUI's sound volume and to the done
		// button's sound.
		Assert.Equal(0.3f, Commands.Find("done").audio.volume, 3);
		Play.Run("slide musicvolume 0.4");
		Assert.Equal(0.4f, GameSettings.MusicVolume, 3);
		Assert.Equal(0.4f, Commands.Find("Music").audio.volume, 3);
		Assert.DoesNotContain("GameSoundVol:float:0.3", Prefs());
		Play.Run("press done");
		Commands.Wait(1.2f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Contains("GameSoundVol:float:0.3", Prefs());
		Assert.Contains("GameMusicVol:float:0.4", Prefs());
		Assert.Contains("GameTutorEnable0:bool:" + !tutorial, Prefs());
	}

	[Fact]
	public void SettingsMelodyAndTrackListsChangeTheMusic()
	{
		Open("options1");
		Play.Run("select melodyset 2");
		Assert.Equal(2, PreviewLabs.PlayerPrefs.GetInt("MelodySet"));
		Assert.Equal("music2", Commands.Find("Music").audio.clip.name);
		Play.Run("select tracks 1");
		Assert.Equal("music1", Commands.Find("Music").audio.clip.name);
	}

	[Fact]
	public void HighScoresShowStoredValues()
	{
		Play.Start("screens");
		GameSettings.SetDifficulty(1);
		// The values are raised before the screen loads, so the screen shows them as it opens.
		GameSettings.SetCurrentHighScore(GameSettings.GetHighScore(1, 2) + 1234, 2);
		GameSettings.MaxCombo = GameSettings.MaxCombo + 7;
		GameSettings.AddStarsRescued(5);
		Load("highscore1");
		// highscore7 is the label the test pairs with the high score just raised.
		Assert.Equal(GameSettings.GetHighScore(1, 2).ToString(), Commands.Find("highscore7").GetComponent<tk2dTextMesh>().text);
		Assert.Equal(GameSettings.MaxCombo.ToString(), Commands.Find("combovalue").GetComponent<tk2dTextMesh>().text);
		Assert.Equal(GameSettings.StarsRescued.ToString(), Commands.Find("totalstarvalue").GetComponent<tk2dTextMesh>().text);
	}

	// The index of the indicator dot that plays "on" (clip 1), dots taken from left to right.
	static int LitDot()
	{
		// The dots are sorted by x, so the index matches the page shown; FindIndex gives -1 if no
		// dot is lit.
		GameObject[] dots = EngineHost.Objects.Where(g => g.name == "indicator(Clone)").OrderBy(g => g.transform.position.x).ToArray();
		return System.Array.FindIndex(dots, g => g.GetComponent<tk2dAnimatedSprite>().clipId == 1);
	}

	[Fact]
	public void TutorialPageMovesByArrowAndSwipe()
	{
		Open("tutorial");
		Play.Run("press rightarrow(Clone)");
		Commands.Wait(0.5f);
		Assert.Equal(0f, Commands.Find("slide2").transform.position.x, 3);
		Assert.Equal(1, LitDot());
		// Dragging from x 6 to x 2 swipes left and moves on a page, and dragging the other way
		// moves back.
		Play.Run("drag 6 4 2 4");
		Commands.Wait(0.5f);
		Assert.Equal(0f, Commands.Find("slide3").transform.position.x, 3);
		Assert.Equal(2, LitDot());
		Play.Run("drag 2 4 6 4");
		Commands.Wait(0.5f);
		Assert.Equal(0f, Commands.Find("slide2").transform.position.x, 3);
		Play.Run("press leftarrow(Clone)");
		Commands.Wait(0.5f);
		Assert.Equal(0f, Commands.Find("slide1").transform.position.x, 3);
		Play.Run("press back");
		// Unlike the options screen's back button, this one leaves without a wait.
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}
}
