/*
 * Runs the options screen: switches for music and vibration, single-choice selectors for
 * difficulty and speed, and animated entry and exit. Start reads each value from GameSettings,
 * sets the matching button states, and slides each group in with iTween.MoveFrom from offset
 * positions. The button handlers write changes straight to GameSettings and spawn a fading note at
 * the pressed button. AsyncBackToMainMenu moves the groups back to the same offsets with MoveTo
 * and loads the main menu once the tweens end.
 */
using UnityEngine;
using System.Collections;

public class OptionsController : MonoBehaviour {
	
	public GameObject musicNoteProto;
	public GameObject musicButton;
	public GameObject vibrateButton;
	public GameObject[] leftTexts;
	public GameObject difficulty;
	public GameObject backButton;
	
	public GameObject[] difficultyButtons;

	public GameObject speed;
	public GameObject[] speedButtons;
	
	private bool bIsMusicOn = true;
	private bool bIsVibrateOn = true;
	
	private int currSpeed;
	private int currDifficulty =1;
	// Use this for initialization
	void Start () {
		bIsMusicOn = GameSettings.GetEnableAudio();
		// Button states follow the stored settings, not the field defaults, so returning to the
		// screen shows the saved choice.
		musicButton.GetComponent<ButtonStateChanger>().setState(bIsMusicOn);
		
		bIsVibrateOn = GameSettings.GetEnableVibrate();
		vibrateButton.GetComponent<ButtonStateChanger>().setState(bIsVibrateOn);
		
		currDifficulty = GameSettings.GetDifficulty();
		// Applying the stored difficulty writes the same value back to GameSettings and marks its
		// button.
		handleDifficultyX(currDifficulty);

		currSpeed = GameSettings.GameSpeed ;
		// GameSpeed is also set from MelodySetController's animSpeedMapping; if the value has no
		// matching button, every speed button ends up deselected.
		handleSpeedX(currSpeed);
		
		// MoveFrom places the object at x = 2 and eases it back to its scene position over 1 s.
		iTween.MoveFrom(musicButton,  iTween.Hash(
					"x", 2.0f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
		
		iTween.MoveFrom(vibrateButton,  iTween.Hash(
					"x", 2.0f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
		
		iTween.MoveFrom(backButton,  iTween.Hash(
					"x", -1.5f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
		
		foreach(GameObject obj in leftTexts)
		{		
			iTween.MoveFrom(obj,  iTween.Hash(
						"x", -1.5f, 
						"time", 1.0f,
						"easetype", iTween.EaseType.easeInOutBack));
		}
			
		iTween.MoveFrom(difficulty,  iTween.Hash(
					"y", -1.5f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
		
		iTween.MoveFrom(speed,  iTween.Hash(
					"y", -1.5f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void handleMusicButtonPress()
	{
		bIsMusicOn = !bIsMusicOn;
		GameSettings.setEnableAudio(bIsMusicOn);
		musicButton.GetComponent<ButtonStateChanger>().setState(bIsMusicOn);
	}
	
	void handleVibrateButtonPress()
	{
		bIsVibrateOn = !bIsVibrateOn;
		GameSettings.setEnableVibrate(bIsVibrateOn);
		if(bIsVibrateOn)
		{
			// The device vibrates only when the option is being switched on.
			Handheld.Vibrate();
		}
		vibrateButton.GetComponent<ButtonStateChanger>().setState(bIsVibrateOn);
	}
	
	void showMusicNotes(Vector3 pos)
	{
		GameObject newnote = (GameObject) Instantiate(musicNoteProto, pos, Quaternion.identity);
		newnote.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		// The spawned note fades over 2 s; nothing in this class destroys it.
		AlphaAnimator.getAnimatorComponent(newnote).fadeOut(2f);
	}
	
	void handleBackToMenu()
	{
		StartCoroutine(AsyncBackToMainMenu());
	}
	
	void handleDifficulty1()
	{
		handleDifficultyX(0);
		showMusicNotes(difficultyButtons[0].transform.position);
	}
	
	void handleDifficulty2()
	{
		handleDifficultyX(1);
		showMusicNotes(difficultyButtons[1].transform.position);
	}
	
	void handleDifficulty3()
	{
		handleDifficultyX(2);
		showMusicNotes(difficultyButtons[2].transform.position);
	}
	
	void handleDifficultyX(int idx)
	{
		currDifficulty = idx;
		GameSettings.SetDifficulty(currDifficulty);
		
		// Exactly one button in range ends up selected: for idx 2, buttons 0 and 1 are cleared and
		// button 2 is set.
		for(int i=0; i<difficultyButtons.Length; i++)
		{
			if(i!=idx)
			{
				difficultyButtons[i].GetComponent<ButtonStateChanger>().setState(false);
			}
			else
			{
				difficultyButtons[i].GetComponent<ButtonStateChanger>().setState(true);
			}
		}
	}
	
	void handleSpeed1()
	{
		handleSpeedX(0);
		showMusicNotes(speedButtons[0].transform.position);
	}
	
	void handleSpeed2()
	{
		handleSpeedX(1);
		showMusicNotes(speedButtons[1].transform.position);
	}
	
	void handleSpeedX(int idx)
	{
		Logger.Log("Speed is "+idx);
		currSpeed = idx;
		GameSettings.GameSpeed = idx;
		
		for(int i=0; i<speedButtons.Length; i++)
		{
			if(i!=idx)
			{
				speedButtons[i].GetComponent<ButtonStateChanger>().setState(false);
			}
			else
			{
				speedButtons[i].GetComponent<ButtonStateChanger>().setState(true);
			}
		}
	}
	
	IEnumerator AsyncBackToMainMenu()
	{
		iTween.MoveTo(musicButton,  iTween.Hash(
					"x", 2.0f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));

		iTween.MoveTo(vibrateButton,  iTween.Hash(
					"x", 2.0f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));

		iTween.MoveTo(backButton,  iTween.Hash(
					"x", -1.5f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));

		foreach(GameObject obj in leftTexts)
		{
			iTween.MoveTo(obj,  iTween.Hash(
					"x", -1.5f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
		}
		
		iTween.MoveTo(difficulty,  iTween.Hash(
					"y", -1.5f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
		
		iTween.MoveTo(speed,  iTween.Hash(
					"y", -1.5f, 
					"time", 1.0f,
					"easetype", iTween.EaseType.easeInOutBack));
		
		
		// The 1 s wait equals the tween time, so the scene changes after the exit animation.
		yield return new WaitForSeconds(1.0f);
		
		Application.LoadLevel("mainmenu");

	}
}
