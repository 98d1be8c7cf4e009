// What the tests share: the player started on a fresh data folder, commands run in turn, the game scene
// set up to play, and the files and texts the tests read back.
using System.IO;
using Player;
using UnityEngine;

static class Play
{
	static readonly Commands s_commands = new Commands();

	// Starts the player (seed 1) on a fresh temp data folder named from the prefix; gives the folder.
	public static string Start(string prefix)
	{
		string dir = Path.Combine(Path.GetTempPath(), prefix + "-" + Path.GetRandomFileName());
		Program.Start(dir, 1);
		return dir;
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines) s_commands.Run(line);
	}

	// The game scene in a mode on easy, its tutorial already seen, past the board's fall and the count-down.
	public static LevelLogic Game(int mode)
	{
		Start("game");
		PreviewLabs.PlayerPrefs.SetInt("GameMode", mode);
		GameSettings.SetTutorialEnable(mode, false);
		GameSettings.SetDifficulty(0);
		Run("load loading", "wait 5");
		return Object.FindObjectOfType<LevelLogic>();
	}

	// The stored preferences, one "key:type:value" a line.
	public static string[] Prefs()
	{
		return File.ReadAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
	}

	// The tk2dTextMesh text of a child of the named object.
	public static string Text(string root, string child)
	{
		return Commands.Find(root).transform.Find(child).GetComponent<tk2dTextMesh>().text;
	}
}
