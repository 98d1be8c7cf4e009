// Stand-in for Unity's Social API over Game Center (a sign-in service, not rebuilt): one local user who
// signs in; reported scores and progress are kept in a file under persistentDataPath, and the
// leaderboard and achievements views print what is kept.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Game Center is never reached: Authenticate always succeeds and calls back at once, and
	/// scores and progress go to a key=value file, where a score not above the kept one is not
	/// written.
	/// </summary>
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
		bool underage { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public string userName { get { return "Player"; } }
			public string id { get { return "local-1"; } }
			public bool underage { get { return false; } }
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Console.WriteLine("[game center] signed in as " + userName);
				callback(true);
			}
		}

		static readonly LocalUser s_user = new LocalUser();
		public static ILocalUser localUser { get { return s_user; } }

		static string StorePath { get { return Path.Combine(Application.persistentDataPath, "gamecenter.txt"); } }

		static SortedDictionary<string, string> Read()
		{
			SortedDictionary<string, string> kept = new SortedDictionary<string, string>();
			if (File.Exists(StorePath))
				foreach (string line in File.ReadAllLines(StorePath)) {
					int eq = line.IndexOf('=');
					if (eq > 0) kept[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
			return kept;
		}

		static void Keep(string key, string value, Action<bool> callback)
		{
			bool ok = s_user.authenticated;
			if (ok) {
				SortedDictionary<string, string> kept = Read();
				kept[key] = value;
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, string> p in kept) lines.Add(p.Key + "=" + p.Value);
				File.WriteAllLines(StorePath, lines);
			}
			callback(ok);
		}

		// A leaderboard keeps the best score reported.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			string old;
			if (Read().TryGetValue("score:" + board, out old) && long.Parse(old) >= score) { callback(s_user.authenticated); return; }
			Keep("score:" + board, score.ToString(), callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Keep("achievement:" + achievementID, progress.ToString(System.Globalization.CultureInfo.InvariantCulture), callback);
		}

		static void Show(string prefix, string title)
		{
			Console.WriteLine("[game center] " + title);
			foreach (KeyValuePair<string, string> p in Read())
				if (p.Key.StartsWith(prefix)) Console.WriteLine("[game center]   " + p.Key.Substring(prefix.Length) + " " + p.Value);
		}

		public static void ShowLeaderboardUI() { Show("score:", "leaderboards"); }
		public static void ShowAchievementsUI() { Show("achievement:", "achievements"); }
	}
}
