/*
 * Writes stored records into assigned text meshes once at Start: high scores, stars rescued, max
 * combo, total star points, best completeness and longest tunes.
 */
using UnityEngine;

public class HighScoreRetriever : MonoBehaviour {
	public GameObject[] highscores;
	public GameObject starvalue;
	public GameObject combovalue;
	public tk2dTextMesh constStarValue; 
	public tk2dTextMesh bestLvlCompletenessValue;
	public tk2dTextMesh longestTunesValue; 
	// Use this for initialization
	void Start () {
		for(int i = 0; i<highscores.Length; ++i)
		{
			tk2dTextMesh textMesh = highscores[i].GetComponent<tk2dTextMesh>();
			// i%3 is the difficulty and i/3 the mode, so entry i shows slot i; entry 4 is
			// difficulty 1, mode 1, and more than 12 entries would throw.
			textMesh.text = GameSettings.GetHighScore(i%3, i/3).ToString();
			textMesh.Commit();
		}
		tk2dTextMesh tmStarVal = starvalue.GetComponent<tk2dTextMesh>();
		
		tmStarVal.text = GameSettings.StarsRescued.ToString();
		tmStarVal.Commit();
		
		tk2dTextMesh tmComboVal = combovalue.GetComponent<tk2dTextMesh>(); 
		tmComboVal.text = GameSettings.MaxCombo.ToString();
		tmComboVal.Commit(); 
		
		constStarValue.text = GameSettings.TotalStarGained.ToString(); 
		constStarValue.Commit();
		
		// Appends a percent sign, so 75 shows as 75%.
		bestLvlCompletenessValue.text = GameSettings.BestLevelCompleteness + "%";
		bestLvlCompletenessValue.Commit(); 
		
		longestTunesValue.text = GameSettings.LongestTunes.ToString(); 
		longestTunesValue.Commit(); 
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
