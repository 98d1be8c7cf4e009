// The game scene in the arcade (GameMode 0), classical (1) and music (2) modes, played through the player:
// taps on groups, the special items, rounds to their statistics board and the in-game menu.
using System;
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

public class GameTests
{
	LevelLogic m_logic;

	// The game in a mode on easy (Play.Game), its first round not yet over.
	ScoreManager Game(int mode)
	{
		m_logic = Play.Game(mode);
		Assert.False(m_logic.queryIsGameOverState());
		return m_logic.getScoreManager();
	}

	static LevelData Data() { return UnityEngine.Object.FindObjectOfType<LevelData>(); }

	// The visible pieces that match.
	static int Count(Func<piece, bool> match)
	{
		LevelData d = Data();
		int n = 0;
		for (int i = 0; i < GameDefines.MAX_X; i++)
			for (int j = 0; j < GameDefines.MAX_Y; j++)
				if (d.m_board[i, j].renderer.enabled && match(d.m_pieces[i, j])) n++;
		return n;
	}

	static int[] Find(ItemType type)
	{
		LevelData d = Data();
		for (int j = 0; j < GameDefines.MAX_Y; j++)
			for (int i = 0; i < GameDefines.MAX_X; i++)
				if (d.m_board[i, j].renderer.enabled && d.m_pieces[i, j].type == type) return new[] { i, j };
		return null;
	}

	// The cell of the largest group of stars and its size (the game's own rule); with a column, the group
	// with most stars there, keeping off column 0.
	static int[] Largest(int column = -1)
	{
		LevelData d = Data();
		int[] best = null;
		int bestRank = 0;
		for (int i = 0; i < GameDefines.MAX_X; i++)
			for (int j = 0; j < GameDefines.MAX_Y; j++) {
				if (!d.hasConnectedPiece(i, j)) continue;
				ArrayList group = d.getConnectedPiecesNormal(i, j);
				int rank = group.Count;
				foreach (GameObject g in group) {
					int x = g.GetComponent<piece>().x;
					if (column >= 0) rank += x == column ? 100 : x == 0 ? -1000 : 0;
				}
				if (best == null || rank > bestRank) { best = new[] { i, j, group.Count }; bestRank = rank; }
			}
		return best;
	}

	void Tap(int[] cell, float wait = 2) { Play.Run("tap " + cell[0] + " " + cell[1], "wait " + wait); }

	// Waits for the round to end (time up or no move left), then seconds more.
	void AfterRound(float seconds)
	{
		for (int s = 0; s < 60 && !m_logic.queryIsGameOverState(); s++) Play.Run("wait 1");
		Play.Run("wait " + seconds);
	}

	// An arcade game whose "?" item is picked as a gravity ball (key 4) and tapped.
	void GravityBallInPlay()
	{
		Game(0);
		int[] cell = Find(ItemType.specialType);
		Tap(cell, 1);
		Play.Run("key 4", "wait 2");
		Tap(cell);
	}

	static float TimeLeft() { return Commands.Find("TimeBar").transform.localScale.x; }

	// A mode's first game shows its tutorial before the board; a click closes it, and it is not shown again.
	[Fact]
	public void FirstGameOfAModeStartsWithItsTutorial()
	{
		Play.Start("game");
		PreviewLabs.PlayerPrefs.SetInt("GameMode", 1);
		GameSettings.SetTutorialEnable(1, true);
		Play.Run("load loading", "wait 5");
		Assert.DoesNotContain(Commands.Board().Split('\n').Skip(1), row => row.Trim('.').Length > 0);
		Play.Run("click 320 480", "wait 5");
		Assert.False(GameSettings.GetTutorialEnable(1));
		Assert.Contains("GameTutorEnable1:bool:False", Play.Prefs());
		Assert.Equal(GameDefines.MAX_X * GameDefines.MAX_Y, Count(p => true));
	}

	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void TapClearsAGroupAndScoresTenAStar(int mode)
	{
		ScoreManager score = Game(mode);
		int stars = Count(p => p.type < ItemType.erasedType);
		int[] group = Largest();
		Tap(group);
		Assert.Equal(group[2] * 10, score.getCurrentScore());
		Assert.Equal("Score: " + group[2] * 10, Commands.Show(Commands.Find("Score")).Trim());
		if (mode == 2) {
			// refilled from above: the board is full again, and the cleared stars' notes scroll by
			Assert.Equal(stars, Count(p => p.type < ItemType.erasedType));
			Assert.Equal(group[2], m_logic.musicVisualizer.m_musicVisualPanel.transform.childCount);
		} else {
			Assert.Equal(stars - group[2], Count(p => p.type < ItemType.erasedType));
			// arcade merges a large group into a special item where it was tapped
			if (mode == 0 && group[2] >= GameDefines.StarMergeThreshold)
				Assert.True((int)Data().m_pieces[group[0], group[1]].type > 90);
		}
	}

	// A tapped group's stars spin one whole turn: with a gravity ball and the device held level, where a
	// star keeps its turn, they end facing as they were.
	[Fact]
	public void TappedStarsSpinOneWholeTurn()
	{
		GravityBallInPlay();
		Play.Run("tilt left", "wait 1", "tilt none");
		LevelData d = Data();
		int n = GameDefines.MAX_X;
		ArrayList stars = Enumerable.Range(0, n * GameDefines.MAX_Y).Where(c => d.hasConnectedPiece(c % n, c / n))
			.Select(c => d.getConnectedPiecesNormal(c % n, c / n)).First(g => g.Count < GameDefines.StarMergeThreshold);
		piece first = ((GameObject)stars[0]).GetComponent<piece>();
		Tap(new[] { first.x, first.y });
		foreach (GameObject star in stars)
			Assert.True(Vector3.Angle(star.transform.rotation * Vector3.forward, Vector3.forward) < 1);
	}

	[Fact]
	public void ClassicalModeClosesAnEmptyColumn()
	{
		Game(1);
		LevelData d = Data();
		while (Enumerable.Range(0, GameDefines.MAX_X).All(i => d.m_board[i, 0].renderer.enabled))
			Tap(Largest(GameDefines.MAX_X - 1));
		// the emptied column moved to the left edge, the others closed up beside the last
		Assert.False(d.m_board[0, 0].renderer.enabled);
		for (int i = 1; i < GameDefines.MAX_X; i++)
			Assert.True(d.m_board[i, 0].renderer.enabled || !d.m_board[i - 1, 0].renderer.enabled);
	}

	// Keys 1-6 pick the "?" item's outcome; the item then acts when tapped.
	[Theory, InlineData(1), InlineData(2), InlineData(3), InlineData(4), InlineData(5), InlineData(6)]
	public void SpecialItemsAct(int key)
	{
		ScoreManager score = Game(0);
		LevelData d = Data();
		int[] cell = Find(ItemType.specialType);
		int specials = Count(p => p.type == ItemType.specialType), stones = Count(p => p.type == ItemType.stoneType);
		Tap(cell, 1);
		Play.Run("key " + key, "wait 2");
		if (key == 3) {
			// the ink blot takes the item away
			Assert.Equal(specials - 1, Count(p => p.type == ItemType.specialType));
			Assert.NotNull(Commands.Find("inkblot(Clone)"));
			return;
		}
		ItemType[] types = { ItemType.goldenStarType, ItemType.hammerType, 0, ItemType.gravityBallType, ItemType.TimePlusType, ItemType.ColorShuffleType };
		ItemType item = d.m_pieces[cell[0], cell[1]].type;
		Assert.Equal(key == 2 && stones == 0 ? ItemType.goldenStarType : types[key - 1], item);
		int stars = Count(p => p.type < ItemType.erasedType), crossed = d.getConnectedPiecesGoldenStar(cell[0], cell[1]).Count - 1;
		string colours = string.Join(",", Enumerable.Range(0, 5).Select(c => Count(p => (int)p.type == c)));
		string before = Commands.Board();
		float time = TimeLeft();
		Tap(cell);
		Assert.Null(Find(item));
		switch (item) {
		case ItemType.goldenStarType:
			// its row and column of stars go
			Assert.Equal(stars - crossed, Count(p => p.type < ItemType.erasedType));
			Assert.Equal(crossed * 10, score.getCurrentScore());
			break;
		case ItemType.hammerType:
			Assert.Equal(stones - 1, Count(p => p.type == ItemType.stoneType));
			Assert.Equal(1, score.getStonesBroken());
			Assert.Equal(10, score.getCurrentScore());
			break;
		case ItemType.gravityBallType:
			// free gravity follows the tilt, then falls down again when the ball is spent
			time = TimeLeft();
			Play.Run("tilt left", "wait 1");
			Assert.Equal(time, TimeLeft());
			Assert.Equal(SM_Direction.DirLeft, LevelLogic.GetDirection());
			tk2dAnimatedSprite arrow = Commands.Find("ArrowLeft").GetComponent<tk2dAnimatedSprite>();
			Assert.Equal(arrow.GetClipIdByName("blue"), arrow.clipId);
			Play.Run("tilt none", "wait 10");
			Assert.Equal(SM_Direction.DirDown, LevelLogic.GetDirection());
			Assert.Equal(arrow.GetClipIdByName("grey"), arrow.clipId);
			break;
		case ItemType.TimePlusType:
			Assert.True(TimeLeft() > time);
			break;
		default:
			// the colours change places, not their numbers
			Assert.NotEqual(before, Commands.Board());
			Assert.Equal(colours, string.Join(",", Enumerable.Range(0, 5).Select(c => Count(p => (int)p.type == c))));
			break;
		}
	}

	// A game left while a gravity ball stops the clock: the next game's clock runs once its menu is closed.
	[Fact]
	public void RetryDuringAGravityBallLeavesTheNextClockRunning()
	{
		GravityBallInPlay();
		Play.Run("press MenuButton", "wait 1", "press Retry", "wait 5", "press MenuButton", "wait 1", "press Resume", "wait 1");
		float time = TimeLeft();
		Play.Run("wait 1");
		Assert.True(TimeLeft() < time);
	}

	[Fact]
	public void TappedCloudBlowsAway()
	{
		ScoreManager score = Game(0);
		int clouds = Count(p => p.type == ItemType.cloudType);
		Tap(Find(ItemType.cloudType));
		Assert.Equal(clouds - 1, Count(p => p.type == ItemType.cloudType));
		Assert.Equal(10, score.getCurrentScore());
		Assert.Equal(1, score.getCloudsGot());
	}

	[Fact]
	public void PassedRoundCountsUpItsStatisticsAndGoesOnToTheNextDay()
	{
		ScoreManager score = Game(0);
		tk2dAnimatedSprite sun = Commands.Find("TheSun").GetComponent<tk2dAnimatedSprite>();
		bool surprised = false;
		while (score.getRoundPassPercentage() < 1 && !m_logic.queryIsGameOverState()) {
			Tap(Largest(), 0);
			// the sun is surprised by a combo
			surprised |= score.getCurrentCombo() > 1 && sun.clipId == sun.GetClipIdByName("sunsurprise");
			Play.Run("wait 2");
		}
		Assert.True(surprised);
		Assert.True(score.isRoundPassed());
		// after the time-up banner and a pause, the board counts its rows up one by one
		AfterRound(5);
		Assert.Equal("", Play.Text("statboard(Clone)", "Score Value"));
		Play.Run("wait 20");
		Assert.Equal(score.getRoundScore().ToString(), Play.Text("statboard(Clone)", "Score Value"));
		Play.Run("click 320 480", "wait 1");
		Assert.Null(Commands.Find("statboard(Clone)"));
		Assert.Equal(2, score.getCurrentRound());
		Assert.Equal(0, score.getRoundScore());
		Assert.Contains("Day: 2", Commands.Show(Commands.Find("Day")));
		Assert.Equal(1f, TimeLeft());
		Assert.Equal(0, Count(p => p.type == ItemType.erasedType));
	}

	[Fact]
	public void FailedRoundEndsInTheGameOverDialogAndStoresTheHighScore()
	{
		ScoreManager score = Game(0);
		int high = GameSettings.GetCurrentHighScore(0);
		Tap(Largest());
		AfterRound(25);
		Play.Run("click 320 480", "wait 1");
		Assert.Contains("ResultText: Game Over", Commands.Show(Commands.Find("Dialog2(Clone)")));
		Assert.True(piece.isGameOver);
		int best = Math.Max(high, score.getCurrentScore());
		Assert.Equal(best, GameSettings.GetCurrentHighScore(0));
		Assert.Contains("GameHighScore0:int:" + best, Play.Prefs());

		// retry plays again; the dialog's other button goes back to the main menu
		Play.Run("press Button1", "wait 5");
		m_logic = UnityEngine.Object.FindObjectOfType<LevelLogic>();
		Assert.NotSame(score, m_logic.getScoreManager());
		Assert.False(piece.isGameOver);
		AfterRound(25);
		Play.Run("click 320 480", "wait 1", "press Button2");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void InGameMenuBlocksTapsAndStopsTheClock()
	{
		ScoreManager score = Game(0);
		Play.Run("press MenuButton", "wait 1");
		string board = Commands.Board();
		float time = TimeLeft();
		Tap(Largest());
		Assert.Equal(board, Commands.Board());
		Assert.Equal(0, score.getCurrentScore());
		Assert.Equal(time, TimeLeft());
		Play.Run("press Resume", "wait 1");
		Assert.True(TimeLeft() < time);
		Tap(Largest());
		Assert.True(score.getCurrentScore() > 0);
		Play.Run("press MenuButton", "wait 1", "press Retry");
		Assert.NotSame(score, UnityEngine.Object.FindObjectOfType<ScoreManager>());
		Play.Run("wait 5", "press MenuButton", "wait 1", "press MainMenu");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	// Sound settings stored in an earlier run apply from a new game's start: the music's volume, the sound
	// volume of NGUI's sounds, and melody set 2's notes for a group in music mode.
	[Fact]
	public void StoredSoundSettingsApplyFromTheGamesStart()
	{
		Play.Start("sound");
		SFXManager.OnChangeMelodySet(1);
		GameSettings.SoundVolume = 0.4f;
		GameSettings.MusicVolume = 0.6f;
		GameSettings.setEnableAudio(true);
		PreviewLabs.PlayerPrefs.SetInt("MelodySet", 2);
		PreviewLabs.PlayerPrefs.SetInt("GameMode", 2);
		GameSettings.SetTutorialEnable(2, false);
		Play.Run("load loading", "wait 5");
		AudioSource music = Commands.Find("Music").audio;
		Assert.True(music.isPlaying);
		Assert.Equal(0.6f, music.volume, 3);
		Assert.Equal(0.4f, NGUITools.soundVolume, 3);
		Tap(Largest(), 0.1f);
		Assert.Contains(Commands.Find("SFXManager").GetComponents<AudioSource>(), a => a.isPlaying);
	}
}
