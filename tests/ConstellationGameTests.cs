// The game scene in constellation mode (GameMode 3): a level traced, erased and matched, and free play.
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the game scene through Level, drives it with Play.Run command strings, and
/// checks LevelLogic, its board, the tracker, ScoreManager and GameSettings. Moves name board cells
/// as "C R" pairs; Edge turns a template edge into the two cells a drag must join.
/// </summary>
public class ConstellationGameTests
{
	// Starts the game scene on a level (-1: free play), past the count-down.
	static LevelLogic Level(int level)
	{
		Play.Start("constgame");
		PreviewLabs.PlayerPrefs.SetInt("GameMode", 3);
		PreviewLabs.PlayerPrefs.SetInt("ConstellationLevel", level);
		GameSettings.SetTutorialEnable(3, false);
		Play.Run("load loading", "wait 6");
		return UnityEngine.Object.FindObjectOfType<LevelLogic>();
	}

	// The board cells ("C R") of the level's edge k, found by the template's vertex indexes on the board.
	static string Edge(LevelLogic logic, int k)
	{
		Dictionary<int, string> cells = new Dictionary<int, string>();
		LevelData data = logic.GetComponent<LevelData>();
		// Maps each vertex index to the cell holding it; cells with vertexIndex below 0 are not
		// template stars, and a repeated index keeps the last cell scanned.
		for (int i = 0; i < GameDefines.MAX_X; i++)
			for (int j = 0; j < GameDefines.MAX_Y; j++)
				if (data.m_pieces[i, j].vertexIndex >= 0) cells[data.m_pieces[i, j].vertexIndex] = i + " " + j;
		ConstEdge2D edge = logic.getConstLevelManager().getEdgeList()[k];
		// For example, an edge from vertex 2 at cell 3 4 to vertex 5 at cell 4 4 gives "3 4 4 4";
		// a vertex on no cell throws KeyNotFoundException.
		return cells[edge.VertIdx1] + " " + cells[edge.VertIdx2];
	}

	[Fact]
	public void LevelTracedAlongItsEdgesFinishesAndAddsItsRanking()
	{
		LevelLogic logic = Level(0);
		float before = GameSettings.TotalStarGained;
		for (int k = 0; k < logic.getConstLevelManager().getEdgeList().Count; k++) Play.Run("drag " + Edge(logic, k));
		Assert.True(logic.queryIsGameOverState());
		Play.Run("wait 25");
		Assert.Contains("Draw Value: " + logic.getConstLevelManager().getEdgeList().Count, Commands.Show(Commands.Find("statboard2(Clone)")));
		ConstellationLevelManager levels = logic.getConstLevelManager();
		float ranking = logic.getScoreManager().getConstRanking(levels.getVertexList().Count, levels.getLevelDifficulty(0));
		Assert.True(ranking > 0);
		// The star total grows by exactly the ranking for this level's vertex count and
		// difficulty.
		Assert.Equal(before + ranking, GameSettings.TotalStarGained);
		// 320 480 is the centre of the stub's 640 by 960 screen.
		Play.Run("click 320 480", "wait 1");
		Assert.Contains("Level Clear", Commands.Show(Commands.Find("Dialog2(Clone)")));
	}

	[Fact]
	public void DrawingThatDiffersLeavesTheLevelOpen()
	{
		LevelLogic logic = Level(1);
		// the HUD shows the level's number
		Assert.Equal("Level: II", Commands.Show(Commands.Find("Level")).Trim());
		float before = GameSettings.TotalStarGained;
		Play.Run("drag " + Edge(logic, 0), "wait 8");
		Assert.False(logic.queryIsGameOverState());
		Assert.Null(Commands.Find("statboard2(Clone)"));
		Assert.Equal(before, GameSettings.TotalStarGained);
		// the whole shape with a stray star of the same colour beside it stays open until the stray is erased
		string[] cell = Edge(logic, 0).Split(' ');
		int x = int.Parse(cell[0]), y = int.Parse(cell[1]);
		piece[,] pieces = logic.GetComponent<LevelData>().m_pieces;
		string stray = null;
		// Searches the 3 by 3 block around the first star's cell, cut at the board's edges, for a
		// non-star cell of the same type; the last one found is kept.
		for (int i = System.Math.Max(x - 1, 0); i <= x + 1 && i < GameDefines.MAX_X; i++)
			for (int j = System.Math.Max(y - 1, 0); j <= y + 1 && j < GameDefines.MAX_Y; j++)
				if (pieces[i, j].vertexIndex < 0 && pieces[i, j].type == pieces[x, y].type) stray = i + " " + j;
		Play.Run("drag " + stray + " " + x + " " + y);
		for (int k = 0; k < logic.getConstLevelManager().getEdgeList().Count; k++) Play.Run("drag " + Edge(logic, k));
		Assert.False(logic.queryIsGameOverState());
		// Erase mode, then a tap on the stray, leaves exactly the template, which ends the level.
		Play.Run("press EraseButton", "wait 1", "tap " + stray);
		Assert.True(logic.queryIsGameOverState());
	}

	[Fact]
	public void EraseRemovesATracedStarAndItsLine()
	{
		LevelLogic logic = Level(0);
		IConstellationTracker tracker = logic.GetComponent<IConstellationTracker>();
		string edge = Edge(logic, 0);
		Play.Run("drag " + edge, "press EraseButton", "wait 1");
		Assert.Equal(2, tracker.getStars().Count);
		Assert.Single(tracker.getRefEdgeList());
		string[] cell = edge.Split(' ');
		// Tapping the edge's second star removes it and the line ending there.
		Play.Run("tap " + cell[2] + " " + cell[3]);
		Assert.Single(tracker.getStars());
		Assert.Empty(tracker.getRefEdgeList());
		Assert.Equal(" x 1", logic.hudControl.eraseCountTxt.text);
	}

	[Fact]
	public void FreePlayClearsATracedPathAndScoresIt()
	{
		LevelLogic logic = Level(-1);
		LevelData data = logic.GetComponent<LevelData>();
		ScoreManager score = logic.getScoreManager();
		int saved = score.getStarSaved();
		// Scans row by row for the first cell whose right neighbour has the same type; i wraps at
		// MAX_X - 1 so i + 1 stays on the board.
		int i = 0, j = 0;
		while (data.m_pieces[i, j].type != data.m_pieces[i + 1, j].type)
			if (++i == GameDefines.MAX_X - 1) { i = 0; j++; }
		Play.Run("drag " + i + " " + j + " " + (i + 1) + " " + j, "wait 3");
		// Clearing the two-cell path adds 2 to the saved stars.
		Assert.Equal(saved + 2, score.getStarSaved());
		Assert.True(score.getCurrentScore() > 0);
		Assert.Empty(logic.GetComponent<IConstellationTracker>().getStars());
	}
}
