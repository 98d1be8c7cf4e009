/*
 * Builds one achievement sentence from stars rescued and total star points, logs it, and hands it
 * to socialmanager's PostFBMessageAsync or PostTWMessageAsync.
 */
using UnityEngine;

public class HighscoreSocialAgent : MonoBehaviour {
	public SocialShareManager socialmanager;  
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	string getMessage()
	{
		// Begins with a space and no subject; total points can show a half, such as 3.5.
		string message = " has rescued " + GameSettings.StarsRescued.ToString() + " stars in Starry Melody, and been awarded " + GameSettings.TotalStarGained.ToString() + " star points for constellation discovery"; 
		Logger.Log(message); 
		return message; 
	
	}
	public void shareAchievementWithFB()
	{
		

		socialmanager.PostFBMessageAsync(getMessage()); 
		
	
	}
	
	public void shareAchievementWithTW()
	{
		

		socialmanager.PostTWMessageAsync(getMessage());
		
	}
	
}
