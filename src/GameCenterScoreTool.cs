/*
 * A coroutine that sends every stored statistic from GameSettings through GameCenterManager, one
 * report at a time, waiting interval seconds between reports. It sends five single leaderboards,
 * then nine high scores, then nine achievement progress values. The class is not a MonoBehaviour,
 * so some component must run this with StartCoroutine. Nothing is sent unless GameCenterManager is
 * logged in on iPhone.
 */
using System.Collections;
using UnityEngine;

public class GameCenterScoreTool
{
	public GameCenterScoreTool ()
	{
	}
	
	public static IEnumerator UpdateGameCenterScores(float interval)
	{
		Logger.Log("send stars rescued " + GameSettings.StarsRescued + " to gamecenter");
		GameCenterManager.ReportStarsRescued(GameSettings.StarsRescued);
		yield return new WaitForSeconds(interval);

		GameCenterManager.ReportStarsAwarded(GameSettings.TotalStarGained);
		yield return new WaitForSeconds(interval);

		GameCenterManager.ReportMaxCombo(GameSettings.MaxCombo);
		yield return new WaitForSeconds(interval);
		
		GameCenterManager.ReportBestLevelCompleteness(GameSettings.BestLevelCompleteness);
		yield return new WaitForSeconds(interval);
		
		GameCenterManager.ReportLongestTunes(GameSettings.LongestTunes);
		yield return new WaitForSeconds(interval);
		
		// i runs from 0 to 8. gm = i / 3 picks the mode (0 arcade, 1 classic, 2 infini music) and
		// diff = i % 3 the difficulty. For example, i = 5 reports the classic score for difficulty
		// 2 to CLASSIC_DIFF3.
		for(int i = 0; i < 9; i++)
		{
			int gm = i / 3;
			int diff = i % 3;
			int score = GameSettings.GetHighScore(diff, gm);
			
			if(gm == 0)
			{
				GameCenterManager.ReportArcadeScore(diff, score);
			}
			else if(gm == 1)
			{
				GameCenterManager.ReportClassicScore(diff, score);
			}
			else if(gm == 2)
			{
				GameCenterManager.ReportInfiniMusicScore(diff, score);
			}
			yield return new WaitForSeconds(interval);
		}

//Achievement: Rescue 100, 1000, 5000 stars
		float percent = Mathf.Clamp(GameSettings.StarsRescued * 100.0f / 100, 0, 100);
		// Progress is count times 100 divided by the target, clamped to 0–100. With 37 stars
		// rescued, that gives 37 for the 100 target, 3.7 for 1000 and 0.74 for 5000.
		GameCenterManager.ReportAchievement100StarProgress(percent);
		yield return new WaitForSeconds(interval);
		
		percent = Mathf.Clamp(GameSettings.StarsRescued * 100.0f / 1000, 0, 100);
		GameCenterManager.ReportAchievement1KStarProgress(percent);
		yield return new WaitForSeconds(interval);
		
		percent = Mathf.Clamp(GameSettings.StarsRescued * 100.0f / 5000, 0, 100);
		GameCenterManager.ReportAchievement5KStarProgress(percent);
		yield return new WaitForSeconds(interval);

//Achievement: Constellation discoverer, painter, master
		percent = Mathf.Clamp(GameSettings.TotalStarGained * 100.0f / 10, 0, 100);
		// TotalStarGained is measured against 10, 50 and 180. For example, 25 gives 100 (clamped
		// from 250), 50, and about 13.9.
		GameCenterManager.ReportAchievementConstDiscoverProgress(percent);
		yield return new WaitForSeconds(interval);

		percent = Mathf.Clamp(GameSettings.TotalStarGained * 100.0f / 50, 0, 100);
		GameCenterManager.ReportAchievementConstPainterProgress(percent);
		yield return new WaitForSeconds(interval);
		
		percent = Mathf.Clamp(GameSettings.TotalStarGained * 100.0f / 180, 0, 100);
		GameCenterManager.ReportAchievementConstMasterProgress(percent);
		yield return new WaitForSeconds(interval);

//Achievement: Share photograph
		percent = Mathf.Clamp(GameSettings.ShareCount * 100.0f / 2, 0, 100);
		// Share targets are 2, 6 and 20, so 3 shares give 100 (clamped from 150), 50 and 15.
		GameCenterManager.ReportAchievementStarryPhotographerProgress(percent);
		yield return new WaitForSeconds(interval);

		percent = Mathf.Clamp(GameSettings.ShareCount * 100.0f / 6, 0, 100);
		GameCenterManager.ReportAchievementStarryPhotographerProProgress(percent);
		yield return new WaitForSeconds(interval);

		percent = Mathf.Clamp(GameSettings.ShareCount * 100.0f / 20, 0, 100);
		// No wait follows this last report, so the coroutine ends right after it.
		GameCenterManager.ReportAchievementStarryPhotographerMasterProgress(percent);
	}
}
