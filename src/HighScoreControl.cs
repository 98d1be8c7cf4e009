/*
 * Fills the score screen from GameSettings with max combo, stars rescued and nine high scores. It
 * then scrolls the screen upward from startpos to targetpos at constant speed over 30 seconds,
 * snapping back and repeating each time the tween completes.
 */
using UnityEngine;

public class HighScoreControl : MonoBehaviour {
	const float startpos = -3.071814f;
	const float targetpos = 4.44445f;
	// Use this for initialization
	void Start () {
		tk2dTextMesh comboVal = transform.Find("combovalue").gameObject.GetComponent<tk2dTextMesh>();
		comboVal.text = GameSettings.MaxCombo.ToString();
		comboVal.Commit();
		
		tk2dTextMesh currStarVal = transform.Find("totalstarvalue").GetComponent<tk2dTextMesh>();
		currStarVal.text = GameSettings.StarsRescued.ToString(); 
		currStarVal.Commit(); 
		for(int j = 0; j<3; ++j) {
				for(int i = 0; i<3;++i) {
					// Child highscore(j*3+i) shows difficulty i of mode j, the same slot number
					// GameSettings uses, so highscore5 is difficulty 2, mode 1.
					tk2dTextMesh txtmesh = transform.Find("highscore"+(j*3+i).ToString()).GetComponent<tk2dTextMesh>();
					txtmesh.text = GameSettings.GetHighScore(i,j).ToString(); 
					txtmesh.Commit();
				}
		}
		
		scollhighscores();
	}
	
	// Update is called once per frame
	void Update () {
	}
	private void scollhighscores() {
		
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, startpos, gameObject.transform.position.z);
		iTween.MoveTo(gameObject, iTween.Hash("y",targetpos , "time", 30f, "easetype", iTween.EaseType.linear, "oncomplete", "scollhighscores", "oncompletetarget", gameObject));
		
	}
	
	void BackToMainMenu()
	{
		Application.LoadLevel("mainmenu");
	}

}
