// The constellation designer, the level files and the level select, through the player's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the player on its own fresh data folder through Play.Start, so levels saved by
/// one test never show up in another test's level list.
/// </summary>
public class ConstellationTests
{
	/// <summary>
	/// Call only after a scene holding the designer is loaded; until then FindObjectOfType finds
	/// nothing and returns null.
	/// </summary>
	static ConstellationDesignTracker Tracker()
	{
		return UnityEngine.Object.FindObjectOfType<ConstellationDesignTracker>();
	}

	// The vertices as "x,y" and the edges as "x,y-x,y", each sorted, so drawings compare by shape.
	static string Shape(List<ConstVertex2D> vertices, List<ConstEdge2D> edges)
	{
		// Looks up a vertex's coordinates by its index field; First throws if an edge names an
		// index that no vertex carries.
		Func<int, string> at = idx => vertices.Where(v => v.index == idx).Select(v => v.x + "," + v.y).First();
		// The sort is ordinal and textual, so the order in which the vertices were drawn or loaded
		// does not change the result.
		IEnumerable<string> vs = vertices.Select(v => v.x + "," + v.y).OrderBy(s => s, StringComparer.Ordinal);
		// Both ends of an edge are sorted too, so an edge from (3,4) to (2,4) and one from (2,4)
		// to (3,4) both give "2,4-3,4".
		IEnumerable<string> es = edges.Select(e => string.Join("-", new[] { at(e.VertIdx1), at(e.VertIdx2) }.OrderBy(s => s, StringComparer.Ordinal))).OrderBy(s => s, StringComparer.Ordinal);
		return string.Join(" ", vs) + " | " + string.Join(" ", es);
	}

	/// <summary>
	/// The items come in the grid's child order, which the tests take to be the order the list
	/// shows.
	/// </summary>
	static List<GameObject> LevelItems()
	{
		List<GameObject> items = new List<GameObject>();
		foreach (Transform t in GameObject.Find("LevelList/Grid").transform) items.Add(t.gameObject);
		return items;
	}

	static void WriteUserLevels(string dir, int count)
	{
		byte[] level = Levels.BuiltIn()[0].bytes;
		for (int i = 0; i < count; i++) File.WriteAllBytes(Path.Combine(dir, "user" + i + ".star"), level);
	}

	[Fact]
	public void DrawnShapeSavedAndLoadedBackIsTheSame()
	{
		string dir = Play.Start("constellation");
		// The first Preview runs on an empty drawing; the drag then draws the path (2,4), (3,4),
		// (3,5), (4,5), which gives four stars and three lines.
		Play.Run("load designer", "press Preview", "drag 2 4 3 4 3 5 4 5", "type FileName hook", "press Save", "press Preview");
		ConstellationDesignTracker tracker = Tracker();
		string drawn = Shape(tracker.getConstVertexList(), tracker.getConstEdgeList());
		Assert.Equal("2,4 3,4 3,5 4,5 | 2,4-3,4 3,4-3,5 3,5-4,5", drawn);
		// The preview shows the drawing, though an empty one was previewed before.
		Assert.Equal(4, tracker.getBound().maxx);
		// 7 is the 4 stars plus the 3 lines; the minus one leaves out the panel's one child that
		// is not part of the drawing.
		Assert.Equal(7, GameObject.Find("ThumbPanel").transform.childCount - 1);
		Assert.True(File.Exists(Path.Combine(dir, "hook.star")));

		Play.Run("press ClearAll");
		Assert.Empty(tracker.getConstVertexList());
		Assert.Empty(tracker.getConstEdgeList());
		// FileName still reads "hook", so Load reads back the file that was just saved.
		Play.Run("press Load");
		Assert.Equal(drawn, Shape(tracker.getConstVertexList(), tracker.getConstEdgeList()));
		Assert.All(tracker.getConstVertexList(), v => Assert.True(v.refVertex.renderer.enabled));
	}

	[Fact]
	public void EraseRemovesAVertexAndItsEdges()
	{
		Play.Start("constellation");
		// The drag draws (2,4), (3,4), (4,4), (4,5); erasing (4,4) takes away that star and both
		// of its lines, leaving one star on its own at (4,5).
		Play.Run("load designer", "drag 2 4 3 4 4 4 4 5", "select Mode erase", "tap 4 4");
		ConstellationDesignTracker tracker = Tracker();
		Assert.Equal("2,4 3,4 4,5 | 2,4-3,4", Shape(tracker.getConstVertexList(), tracker.getConstEdgeList()));
		// The counts are of objects still rendered in the scene, so a hidden star or line does not
		// count.
		Assert.Equal(3, EngineHost.Objects.Count(g => g.GetComponent<VertexExtra>() && g.renderer.enabled));
		Assert.Equal(1, EngineHost.Objects.Count(g => g.GetComponent<EdgeExtra>() && g.renderer.enabled));
	}

	[Fact]
	public void AnEmptyNameWritesNothing()
	{
		string dir = Play.Start("constellation");
		// The FileName line gives no name, so Save has no file to write to.
		Play.Run("load designer", "drag 2 4 3 4", "type FileName", "press Save");
		Assert.Empty(Directory.GetFiles(dir, "*.star"));
		// With no file to read, Load leaves the two drawn stars in place.
		Play.Run("press Load");
		Assert.Equal(2, Tracker().getConstVertexList().Count);
	}

	[Fact]
	public void FileRoundTripAndAMalformedFileRefused()
	{
		string dir = Play.Start("constellation");
		ConstellationFile file = new ConstellationFile();
		file.AddConstVertex(1, 2, null);
		file.AddConstVertex(2, 3, null);
		// Vertices are joined by their index in adding order, so 0 and 1 are (1,2) and (2,3), as
		// the expected shape shows.
		file.AddEdges(0, 1, null);
		file.SetAttrib(3, 7);
		file.SaveFile("pair");
		ConstellationFile loaded = new ConstellationFile();
		Assert.True(loaded.LoadFile("pair"));
		Assert.Equal("1,2 2,3 | 1,2-2,3", Shape(loaded.getConstVertexList(), loaded.getConstEdgeList()));
		Assert.Equal(7, loaded.GetAttrib(3));
		// The bound's maxy is 3, the largest y among (1,2) and (2,3).
		Assert.Equal(3, loaded.getBound().maxy);

		// LoadFile("bad") reads the file written here, so a name maps to name.star in the data
		// folder.
		File.WriteAllText(Path.Combine(dir, "bad.star"), "tagver,1\r\ntagvtx,2\r\n1\r\n0,4\r\n");
		Assert.False(loaded.LoadFile("bad"));
		File.WriteAllText(Path.Combine(dir, "bad.star"), "tagver,1\r\nstars\r\n");
		Assert.False(loaded.LoadFile("bad"));
		Assert.False(loaded.LoadFile("missing"));
	}

	[Fact]
	public void LevelSelectListsBuiltInLevelsThenTheUsersAndPlaysTheChosenOne()
	{
		Play.Start("constellation");
		Play.Run("load designer", "drag 2 4 3 4 3 5 4 5", "type FileName mine", "press Save", "load ConstellationLevelSelect", "wait 0.1");
		List<GameObject> items = LevelItems();
		// The three built-in levels come first, then each user level under its file name, all
		// numbered from 1.
		Assert.Equal(new[] { "1. Arrow", "2. Kite", "3. Plough", "4. mine" }, items.Select(i => i.transform.Find("Label").GetComponent<UILabel>().text));
		ConstellationLevelManager manager = UnityEngine.Object.FindObjectOfType<ConstellationLevelManager>();
		for (int i = 0; i < 3; i++)
			Assert.True(new ConstellationFile().LoadStream(new MemoryStream(manager.m_levels[i].bytes)));
		// The first level is previewed: its three stars and two lines.
		Assert.Equal(5, GameObject.Find("Preview").transform.childCount - 1);

		// Clicking "4. mine" previews its 4 stars and 3 lines, 7 in all.
		items[3].SendMessage("OnClick");
		Commands.Wait(0.1f);
		Assert.Equal(7, GameObject.Find("Preview").transform.childCount - 1);
		Play.Run("press Play", "wait 0.6");
		// The stored level is the zero-based index 3 of the chosen item.
		Assert.Equal(3, PreviewLabs.PlayerPrefs.GetInt("ConstellationLevel"));
		Assert.Equal("loading", Application.loadedLevelName);
	}

	[Fact]
	public void AMalformedUserLevelIsNotTakenAsLoaded()
	{
		string dir = Play.Start("constellation");
		File.WriteAllText(Path.Combine(dir, "broken.star"), "tagver,1\r\ntagvtx,2\r\n1\r\n0,4\r\n");
		// The broken file is listed as a user level after the three built-in ones.
		Play.Run("load ConstellationLevelSelect", "wait 0.1", "press LevelItem(Clone) 4", "press Play", "wait 0.6");
		// The level stays 0, not the broken level's index, so a failed load does not count as a
		// chosen level.
		Assert.Equal(0, PreviewLabs.PlayerPrefs.GetInt("ConstellationLevel"));
	}

	[Fact]
	public void OnlyTheLevelsWholeShapeMatchesWhereverItIsDrawn()
	{
		Play.Start("constellation");
		Play.Run("load ConstellationLevelSelect", "wait 0.1");
		ConstellationLevelManager manager = UnityEngine.Object.FindObjectOfType<ConstellationLevelManager>();
		// The level template is fetched before any comparison; its return value is not used.
		manager.getLevelTemplate();
		// the first level's caret, (3,4) (4,5) (5,4), drawn at the board's right edge: its first half alone
		ConstellationTemplateMatrix half = new ConstellationTemplateMatrix();
		half.setVertex(6, 4);
		half.setVertex(7, 5);
		half.setEdge(6, 4, 7, 5);
		Assert.False(manager.compareTemplateMatrix(half));
		ConstellationTemplateMatrix whole = new ConstellationTemplateMatrix();
		whole.setVertex(5, 4);
		whole.setVertex(6, 5);
		whole.setVertex(7, 4);
		whole.setEdge(5, 4, 6, 5);
		whole.setEdge(6, 5, 7, 4);
		Assert.True(manager.compareTemplateMatrix(whole));
	}

	[Fact]
	public void TheEleventhLevelStaysLockedUntilTheStarTotalReachesItsThreshold()
	{
		string dir = Play.Start("constellation");
		WriteUserLevels(dir, 8);
		GameSettings.TotalStarGained = 6;
		// Starting the level at -1 shows whether a refused Play leaves it unchanged.
		PreviewLabs.PlayerPrefs.SetInt("ConstellationLevel", -1);
		Play.Run("load ConstellationLevelSelect", "wait 0.1");
		List<GameObject> items = LevelItems();
		Assert.Equal(11, items.Count);
		Assert.False(items[9].transform.Find("lock").gameObject.activeSelf);
		Assert.True(items[10].transform.Find("lock").gameObject.activeSelf);
		items[10].SendMessage("OnClick");
		Play.Run("press Play", "wait 0.6");
		Assert.True(GameObject.Find("LockStatus").activeSelf);
		// 7 is the star total the eleventh level needs; with 6 gained, Play shows the lock panel
		// instead.
		Assert.Equal("7", GameObject.Find("LockStatus/UnlockNumber").GetComponent<UILabel>().text);
		Assert.Equal(-1, PreviewLabs.PlayerPrefs.GetInt("ConstellationLevel"));

		GameSettings.TotalStarGained = 7;
		Play.Run("load ConstellationLevelSelect", "wait 0.1");
		Assert.False(LevelItems()[10].transform.Find("lock").gameObject.activeSelf);
		LevelItems()[10].SendMessage("OnClick");
		Play.Run("press Play", "wait 0.6");
		Assert.Equal(10, PreviewLabs.PlayerPrefs.GetInt("ConstellationLevel"));
	}
}
