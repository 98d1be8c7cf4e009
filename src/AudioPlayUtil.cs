using UnityEngine;

public class AudioPlayUtil : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Plays the attached clip at the saved volume, only when audio is enabled and an AudioSource
	/// exists.
	/// </summary>
	void  PlayAudio (){
       if(audio&&GameSettings.GetEnableAudio())
        {
            audio.volume=GameSettings.SoundVolume;
            audio.Play();
       }

    }
	// Update is called once per frame
	void Update () {
	
	}
}
