/*
 * Plays background music from musicLists on this object's AudioSource and keeps it in step with
 * the audio and volume values in GameSettings. Start applies the stored volume and the on/off
 * state, and sends both to optional receiver objects by message. It also registers OnVolumeChange
 * as the volume receiver's callback and loads the current track. The track index is static, so a
 * selection made in one scene is reused when the component starts in another.
 */
using UnityEngine;
using PreviewLabs;

public class MusicControler : MonoBehaviour {
	public GameObject muteReceiver = null;
	public string muteMessageName;
	public GameObject volumeReceiver = null;
	public string volumeMessageName;
	public string volumeReceiverRegisterCallbackMessageName;

	public GameObject musicButton;	
	public AudioClip []musicLists;
	
	static int m_currMusicIdx = 0;
	
	public void OnMelodySelect(int idx)
	{
		Logger.Log(" Melody Idx is "+m_currMusicIdx);
		// The modulo wraps indexes past the list, e.g. 5 with 3 tracks gives 2; an empty list
		// keeps the index.
		if(musicLists.Length>0)
			m_currMusicIdx = idx%musicLists.Length;
		OnChangeMusicByIdx(m_currMusicIdx);
	}
	
	// Use this for initialization
	void Start () {
		audio.volume = GameSettings.MusicVolume;
		
		if(volumeReceiver!=null)
		{
			Logger.Log("send volume info");
			volumeReceiver.SendMessage(volumeMessageName,GameSettings.MusicVolume , SendMessageOptions.DontRequireReceiver);
			volumeReceiver.SendMessage(volumeReceiverRegisterCallbackMessageName,
				iTween.Hash("ReceiverObject", this.gameObject, "CallbackFunctionName", "OnVolumeChange"));
		}
		
		if(GameSettings.GetEnableAudio())
		{	
			audio.Play();
			if(musicButton!=null)
				musicButton.GetComponent<ButtonStateChanger>().setState(true);
		}
		else
		{
			audio.Stop();
			if(musicButton!=null)
				musicButton.GetComponent<ButtonStateChanger>().setState(false);
		}
		
		
		if(muteReceiver!=null)
		{
			muteReceiver.SendMessage(muteMessageName,GameSettings.GetEnableAudio(), SendMessageOptions.DontRequireReceiver);
		}
		
		// The index is wrapped again because this scene's list may hold fewer tracks than the list
		// that set it.
		if(musicLists.Length>0)
			m_currMusicIdx = (m_currMusicIdx%musicLists.Length);
		OnChangeMusicByIdx(m_currMusicIdx);
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnVolumeChange(float volume)
	{
		// Values are clamped to 0–1 before they are stored and applied, so 1.3 becomes 1.
		GameSettings.MusicVolume = Mathf.Clamp(volume,0f,1f);
		audio.volume = Mathf.Clamp(volume,0f,1f);
	}
	
	public void OnChangeMusic(string selection)
	{
		Logger.Log("music is "+selection+" length "+selection.Length);
		// Only the first character counts: "2" selects index 1.
		string str = selection.Substring(0,1);
		int idx = int.Parse(str)-1;
		OnChangeMusicByIdx(idx);
	}
	
	public void OnChangeMusicByIdx(int index)
	{
		if(musicLists.Length>0)
		{
			// The clip is changed even when audio is off, so switching audio on later plays the
			// selected track.
			audio.clip = musicLists[index%musicLists.Length];
			if(GameSettings.GetEnableAudio())
			{
				audio.Play();
			}
		}
	}
	
	public void ToggleMute()
	{
		if(GameSettings.GetEnableAudio())
		{
			GameSettings.setEnableAudio(false);
			audio.Stop();
			if(musicButton!=null)
				musicButton.GetComponent<ButtonStateChanger>().setState(false);
		}
		else
		{
			GameSettings.setEnableAudio(true);
			audio.Play();
			if(musicButton!=null)
				musicButton.GetComponent<ButtonStateChanger>().setState(true);
		}
	}
}
