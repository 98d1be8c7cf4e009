/*
 * Drives the main menu: it signs the user in at start, shows or hides the credits screen, and
 * starts game modes or other scenes. Each game launcher writes a GameMode number to PlayerPrefs.
 * AsyncLevelLoader then slides the GUI tweens out, waits, flushes PlayerPrefs and loads the target
 * scene. Modes 0 to 2 load the loading scene; mode 3 loads level selection, or the loading scene
 * in the free variant.
 */
using UnityEngine;
using System.Collections;

public class MenuHandler : MonoBehaviour {
	public GameObject creditsScreen;
	public GUITween[] guiTweens;
	public GameObject musicButton;
	public GameObject[] mainButtons;
	
	bool isInMenu =  false;
	
	// Use this for initialization
	void Start () {
		GameCenterManager.AuthenticateUser();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void showLeaderboard()
	{
		GameCenterManager.ShowLeaderboard();
	}
	
	void switchAllMainButtons(bool isEnable)
	{
		foreach(GameObject btn in mainButtons)
		{
			btn.GetComponent<tk2dButton>().enabled = isEnable;
		}
	}
	
	/// <summary>
	/// Credits and main buttons exclude each other: showing the credits disables every main button,
	/// and hiding them enables the buttons again.
	/// </summary>
	void DoCredits()
    {
		if(isInMenu)
		{
			NGUITools.SetActive(creditsScreen,false);
			switchAllMainButtons(true);
			isInMenu = false;
		}
		else
		{
			NGUITools.SetActive(creditsScreen,true);
			switchAllMainButtons(false);
			isInMenu = true;
		}
    }
	
	void DoSupportButton()
	{
	}
	
	void LoadGameArcade()
	{
		PreviewLabs.PlayerPrefs.SetInt("GameMode",0);
		StartCoroutine(AsyncLevelLoader("loading"));
	}

	void LoadGameClassical1()
	{
		PreviewLabs.PlayerPrefs.SetInt("GameMode",1);
		StartCoroutine(AsyncLevelLoader("loading"));
	}
	
	void LoadGameClassical2()
	{
		PreviewLabs.PlayerPrefs.SetInt("GameMode",2);
		StartCoroutine(AsyncLevelLoader("loading"));
	}
	
	void LoadGameConstellation()
	{
		PreviewLabs.PlayerPrefs.SetInt("GameMode",3);
		StartCoroutine(AsyncLevelLoader("ConstellationLevelSelect"));
	}
	
	void LoadGameConstellationFree()
	{
		PreviewLabs.PlayerPrefs.SetInt("GameMode",3);
		PreviewLabs.PlayerPrefs.SetInt("ConstellationLevel", -1);
		StartCoroutine(AsyncLevelLoader("loading"));
	}
	
	void Options()
	{
		StartCoroutine(AsyncLevelLoader("options1"));
	}
	
	void Tutorial()
	{
		StartCoroutine(AsyncLevelLoader("tutorial"));
	}
	
	void HighScore()
	{
		StartCoroutine(AsyncLevelLoader("highscore1"));
	}

	void TellAFriend()
	{
		PreviewLabs.PlayerPrefs.SetInt("EmailShare",1);
			
		Logger.Log("SendEmail!!");
		
	}
	
	void RateTheGame()
	{
		PreviewLabs.PlayerPrefs.SetInt("AppRate",1);
			
		Application.OpenURL("http://www.skytunesgame.example/appurlfree.php");
	}
	
	void Feedback()
	{
		Logger.Log("Send Feedback Email!!");
	}
	
	void VisitUS()
	{
		Logger.Log("Go to official site!");
		Application.OpenURL("http://www.skytunesgame.example/");
	}
	
	IEnumerator AsyncLevelLoader(string levelName)
	{
		foreach(GUITween gui in guiTweens)
		{
			gui.MoveOut();
		}
		
		// The 0.8 s wait lets the MoveOut tweens play before the scene is replaced.
		yield return new WaitForSeconds(0.8f);
		
		// Flush stores the GameMode and any other values written earlier, so the next scene can
		// read them.
		PreviewLabs.PlayerPrefs.Flush();
		Application.LoadLevel(levelName);

	}
}
