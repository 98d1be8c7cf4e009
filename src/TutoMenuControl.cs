/*
 * Holds a button reference and a BackToMainMenu method that loads "mainmenu".
 */
using UnityEngine;
public class TutoMenuControl : MonoBehaviour {

	public GameObject btn;

	void BackToMainMenu() {
		Application.LoadLevel("mainmenu");
	}
}
