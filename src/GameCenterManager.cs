/*
 * Wraps Unity's Social API behind a static login flag. Show and report calls do nothing until one
 * of the authenticate methods gets a successful callback. Each public report method maps a game
 * statistic to a fixed leaderboard or achievement ID and passes it to _ReportScore or
 * _ReportProgress. Those two also act only on the iPhone player, and they log the asynchronous
 * result.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class GameCenterManager
{
	/// <summary>
	/// Nothing in this class sets the flag back to false, so a successful login stays in effect for
	/// the rest of the session.
	/// </summary>
	private static bool s_isLoginSuccessful = false;

	static GameCenterManager()
	{

	}

	private static void _ShowLeaderboard()
	{
		if(s_isLoginSuccessful == true)
		{
			Social.ShowLeaderboardUI();
		}
	}
	
	private static void _ShowAchievement()
	{
		if(s_isLoginSuccessful == true)
		{
			Social.ShowAchievementsUI();
		}		
	}

	/// <summary>
	/// Scores sent on other platforms or before login are dropped, not queued for later.
	/// </summary>
	private static void _ReportScore(long score, string leaderboardID)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(s_isLoginSuccessful == true)
			{
				Logger.Log("Reporting score " + score + " on leaderboard " + leaderboardID);

				Social.ReportScore(score, leaderboardID, success =>
				       { 
					Logger.Log(success ? "Reported score successfully" : "Failed to report score"); 
				});
			}
		}
	}
	
	private static void _ReportProgress(double percent, string achievementID)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(s_isLoginSuccessful == true)
			{
				Logger.Log("Reporting achievement " + achievementID + " percent " + percent);
				
				Social.ReportProgress(achievementID, percent, success =>
				       { 
					Logger.Log(success ? "Reported achievement successfully" : "Failed to report achievement"); 
				});
			}
		}
	}

	public static void ShowLeaderboard()
	{
		_ShowLeaderboard();
	}
	
	public static void ShowAchievements()
	{
		_ShowAchievement();
	}

	public static void ReportStarsRescued(int score)
	{
		_ReportScore(score, "STARS_RESCUED_INT");
	}

	public static void ReportStarsAwarded(float score)
	{
		// Keeps one decimal as an integer, e.g. 12.37 becomes 123. The cast truncates toward zero.
		_ReportScore((int)(score * 10), "CONST_STARS_AWARDED_FLOAT");
	}

	public static void ReportMaxCombo(int combo)
	{
		_ReportScore(combo, "MAX_COMBO");
	}
	
	public static void ReportBestLevelCompleteness(int score)
	{
		_ReportScore(score, "BEST_LVL_COMPLETENESS");
	}
	
	public static void ReportLongestTunes(int score)
	{
		_ReportScore(score, "LONGEST_TUNES");
	}

	public static void ReportArcadeScore(int difficulty, int score)
	{
		// Difficulty is zero-based but the IDs are one-based, so difficulty 0 goes to
		// ARCADE_DIFF1. The two methods below follow the same rule.
		_ReportScore(score, "ARCADE_DIFF" + (difficulty + 1));
	}

	public static void ReportClassicScore(int difficulty, int score)
	{
		_ReportScore(score, "CLASSIC_DIFF" + (difficulty + 1));
	}

	public static void ReportInfiniMusicScore(int difficulty, int score)
	{
		_ReportScore(score, "INFINI_MUSIC_DIFF" + (difficulty + 1));
	}
	
	/// <summary>
	/// The float percent is widened to double for ReportProgress. GameCenterScoreTool passes values
	/// already clamped to 0–100.
	/// </summary>
	public static void ReportAchievement100StarProgress(float percent)
	{
		_ReportProgress(percent, "RESCUE_100_STARS");
	}
	
	public static void ReportAchievement1KStarProgress(float percent)
	{
		_ReportProgress(percent, "RESCUE_1000_STARS");
	}
	
	public static void ReportAchievement5KStarProgress(float percent)
	{
		_ReportProgress(percent, "RESCUE_5000_STARS");
	}

	public static void ReportAchievementConstDiscoverProgress(float percent)
	{
		_ReportProgress(percent, "CONSTELLATION_DISCOVERER");
	}
	
	public static void ReportAchievementConstPainterProgress(float percent)
	{
		_ReportProgress(percent, "CONSTELLATION_PAINTER");
	}
	
	public static void ReportAchievementConstMasterProgress(float percent)
	{
		_ReportProgress(percent, "CONSTELLATION_MASTER");
	}

	public static void ReportAchievementStarryPhotographerProgress(float percent)
	{
		_ReportProgress(percent, "STARRY_PHOTOGRAPHER");
	}
	
	public static void ReportAchievementStarryPhotographerProProgress(float percent)
	{
		_ReportProgress(percent, "STARRY_PHOTOGRAPHER_PRO");
	}
	
	public static void ReportAchievementStarryPhotographerMasterProgress(float percent)
	{
		_ReportProgress(percent, "STARRY_PHOTOGRAPHER_MASTER");
	}

	public static void AuthenticateUser()
	{
		// Authenticate
		Social.localUser.Authenticate (success => {
			// On success, logs the user's name, ID and underage flag before the login flag is set.
			if (success) {
				Debug.Log ("Authentication successful");
				string userInfo = "Username: " + Social.localUser.userName + 
					"\nUser ID: " + Social.localUser.id + 
						"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log (userInfo);

				s_isLoginSuccessful = true;
			}
			else
				Debug.Log ("Authentication failed");
		});
	}

	/// <summary>
	/// The caller handles the outcome; a success also sets the login flag used by the report methods.
	/// </summary>
	public static void AuthenticateUserWithAction(Action<bool> callback)
	{
		// Authenticate
		Social.localUser.Authenticate (success => {
			// The flag is set before the callback runs, so a callback that reports or opens a
			// screen right away already passes the login check.
			if (success)
				s_isLoginSuccessful = true;
			callback (success);
		});
	}
}
