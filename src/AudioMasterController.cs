/*
 * Applies the saved sound volume at start and registers OnVolumeChange with an optional receiver
 * object by message. Each later volume, clamped to 0 to 1, is pushed to the listed AudioSources,
 * the static event, NGUI and the SFX manager.
 */
using UnityEngine;

public class AudioMasterController : MonoBehaviour {

	public delegate void OnAudioVolumeChange(float volume);
	/// <summary>
	/// Static event raised with the clamped volume on every setVolumeVal call, including the one in
	/// Start.
	/// </summary>
	public static event OnAudioVolumeChange volChangeEvent;

	// Use this for initialization
	void Start () {
        setVolumeVal(GameSettings.SoundVolume);

        if (volumeReceiver != null)
        {
            volumeReceiver.SendMessage(volumeMessageName, GameSettings.SoundVolume, SendMessageOptions.DontRequireReceiver);
            // The receiver gets a Hashtable naming this object and the OnVolumeChange method, so
            // it can call back by name.
            volumeReceiver.SendMessage(volumeReceiverRegisterCallbackMessageName,
                iTween.Hash("ReceiverObject", gameObject, "CallbackFunctionName", "OnVolumeChange"));
        }
	}

    public void OnVolumeChange(float volume)
    {
        GameSettings.SoundVolume = Mathf.Clamp(volume,0.0f,1.0f);
        setVolumeVal(volume);
    }

    private void setVolumeVal(float volume)
    {
        foreach (GameObject obj in audioSrcObjects)
        {
            AudioSource[] soundSources = obj.GetComponents<AudioSource>();
            foreach (AudioSource sound in soundSources)
            {
                sound.volume = Mathf.Clamp(volume, 0.0f, 1.0f);
            }
        }
		if(volChangeEvent != null) {
			volChangeEvent(Mathf.Clamp(volume, 0.0f, 1.0f));
		}

		NGUITools.soundVolume = Mathf.Clamp(volume, 0.0f, 1.0f);
		if(null != SFXManager.getInstance()) {
            SFXManager.getInstance().SetVolumes();
		}
    }

	public GameObject[] audioSrcObjects;

    public GameObject volumeReceiver;
    public string volumeMessageName;
    public string volumeReceiverRegisterCallbackMessageName;

	// Update is called once per frame
	void Update () {
	
	}
}
