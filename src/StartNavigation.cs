using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class StartNavigation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine(StartLoadProcessing());
	}


	/// <summary>
	/// Loads the main menu one frame after Start rather than inside it.
	/// </summary>
	IEnumerator StartLoadProcessing() {				
		yield return 0;	// wait a frame
		Application.LoadLevel("mainmenu");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
