/*
 * Applies a chosen melody set to music, sound effects and game speed, and stores the choice in
 * PlayerPrefs as a 1-based number. Start loads the stored value (1 if absent) and applies it. It
 * then sends the value to a list object by message and registers OnChangeMelody as that list's
 * callback.
 */
using UnityEngine;

public class MelodySetController : MonoBehaviour {
	
	public MusicControler musController;
	public GameObject ListObj;
	public string ListSetValueFunc;
	public string ListRegCallbackFunc;
	public int[] musicMapping;
	public int[] soundMapping;
	public int[] animSpeedMapping;
	
	// Use this for initialization
	void Start () {
		int melodyset = LoadMelodySet();
		OnChangeMelodyByIdx(melodyset-1);
		if(ListObj!=null)
		{
			Logger.Log("sync melodyset to "+melodyset);
			ListObj.SendMessage(ListSetValueFunc, melodyset.ToString(), SendMessageOptions.DontRequireReceiver);
			
			ListObj.SendMessage(ListRegCallbackFunc,
				iTween.Hash("ReceiverObject", this.gameObject, "CallbackFunctionName", "OnChangeMelody"));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	int LoadMelodySet()
	{
		int melodyset = PreviewLabs.PlayerPrefs.GetInt("MelodySet", 1);
		Logger.Log("loaded melodyset is "+melodyset);
		return melodyset;
	}
	
	public void SaveMelodySet(int setIdx)
	{
		PreviewLabs.PlayerPrefs.SetInt("MelodySet", setIdx);
		PreviewLabs.PlayerPrefs.Flush();
			
	}
	
	public void OnChangeMelody(string selection)
	{
		Logger.Log("melody is "+selection+" length "+selection.Length);
		// Only the first character is read, so "3 xyz" selects index 2; a non-digit makes
		// int.Parse throw.
		string str = selection.Substring(0,1);
		int idx = int.Parse(str)-1;
		OnChangeMelodyByIdx(idx);
	}
	
	private void OnChangeMelodyByIdx(int index)
	{
		SaveMelodySet(index+1);
		// Each mapping is applied only when it has an entry at this index.
		if(musicMapping.Length>index)
			musController.OnMelodySelect(musicMapping[index]);
		if(soundMapping.Length>index)
			SFXManager.OnChangeMelodySet(soundMapping[index]);
		if(animSpeedMapping.Length>index)
			GameSettings.GameSpeed = animSpeedMapping[index];
	}
}
