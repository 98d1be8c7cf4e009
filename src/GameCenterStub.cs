/*
 * Gives scene objects instance methods that open the Game Center leaderboard and achievement
 * screens through GameCenterManager, which ignores them before login.
 */
using UnityEngine;

public class GameCenterStub : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
	
	public void showLeaderboard()
	{
		GameCenterManager.ShowLeaderboard();
	}
	
	public void showAchievement()
	{
		GameCenterManager.ShowAchievements();
	}
}
