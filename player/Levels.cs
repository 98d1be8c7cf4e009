// The built-in constellation levels: the .star files copied next to the assemblies into "Resources/Levels",
// handed to ConstellationLevelManager.m_levels as TextAssets named by their file names.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Levels
	{
		public static TextAsset[] BuiltIn()
		{
			string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels"), "*.star");
			Array.Sort(files, StringComparer.Ordinal);
			TextAsset[] levels = new TextAsset[files.Length];
			for (int i = 0; i < files.Length; i++)
				levels[i] = new TextAsset { name = Path.GetFileNameWithoutExtension(files[i]), bytes = File.ReadAllBytes(files[i]) };
			return levels;
		}
	}
}
