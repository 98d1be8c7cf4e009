// Scene "highscore1": the high scores screen. HighScoreControl scrolls its list of texts (combovalue,
// totalstarvalue, highscore0..highscore8) and HighScoreRetriever fills the same texts and the
// constellation, completeness and tune records from GameSettings; the back button leaves to the main menu.
using UnityEngine;

namespace Player
{
	public static partial class HighScoreScene
	{
		static partial void BuildSocial(GameObject root);

		public static void Build()
		{
			Kit.Camera(2.4f, 0, 1);
			GameObject root = Kit.Obj("HighScore");
			GameObject list = Kit.Obj("highscores", root);
			GameObject[] highscores = new GameObject[9];
			for (int i = 0; i < highscores.Length; i++)
				highscores[i] = Kit.Text("highscore" + i, list, 0.8f, 2.4f - i * 0.4f);
			Kit.Add<HighScoreControl>(list);
			Kit.Add<HighScoreRetriever>(list, r => {
				r.highscores = highscores;
				r.combovalue = Kit.Text("combovalue", list, 0.8f, -1.6f);
				r.starvalue = Kit.Text("totalstarvalue", list, 0.8f, -2.0f);
				r.constStarValue = Kit.Text("conststarvalue", list, 0.8f, -2.4f).GetComponent<tk2dTextMesh>();
				r.bestLvlCompletenessValue = Kit.Text("completenessvalue", list, 0.8f, -2.8f).GetComponent<tk2dTextMesh>();
				r.longestTunesValue = Kit.Text("longesttunesvalue", list, 0.8f, -3.2f).GetComponent<tk2dTextMesh>();
			});
			GameObject back = Kit.Obj("back", root, -1.0f, -1.0f, -1);
			Kit.Add<tk2dSprite>(back);
			Kit.Add<tk2dButton>(back, b => {
				b.targetObject = list;
				b.messageName = "BackToMainMenu";
			});
			BuildSocial(root);
		}
	}
}
