/*
 * Stores up to three configured preference values and then loads another scene after a delay when
 * OnChangeLevel runs.
 */
using UnityEngine;
using System.Collections;
using PreviewLabs;

public class ButtonNavigater : MonoBehaviour {
	
	public string PrefParamStr;
	public string PrefParamStrVal;
	public string PrefParamInt;
	public int PrefParamIntVal;
	public string PrefParamFloat;
	public float PrefParamFloatVal;
	
	public float delay = 1f;
	public string LevelName = "mainmenu";
	public bool SaveSettings = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnChangeLevel()
	{
		// Each preference is written only when its key is set; the string one also needs a
		// non-empty value, so an empty string can't be stored this way.
		if ( PrefParamStr != null && PrefParamStr.Length > 0 && 
		    PrefParamStrVal != null && PrefParamStrVal.Length > 0)
		{
			PreviewLabs.PlayerPrefs.SetString(PrefParamStr, PrefParamStrVal);
		}
		if (PrefParamInt != null && PrefParamInt.Length > 0 )
		{
			PreviewLabs.PlayerPrefs.SetInt(PrefParamInt, PrefParamIntVal);
		}
		
		if (PrefParamFloat != null && PrefParamFloat.Length > 0)
		{
			PreviewLabs.PlayerPrefs.SetFloat(PrefParamFloat, PrefParamFloatVal); 
		}
		StartCoroutine(ChangeLevelWithDelay(LevelName, delay));
	}
	IEnumerator ChangeLevelWithDelay(string level, float delay)
	{
		if (SaveSettings)
		{
			GameSettings.SaveAll();
		}
		// SaveAll runs before the wait, so settings are written before the delay starts.
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(level);
	}
	
}
