/*
 * Plays melody sound effects through one shared instance, and only while GameSettings enables
 * melody. In set 0 it plays the AudioSources on its own GameObject by index. In any other set it
 * plays the assigned chime clips in turn through an extra AudioSource that Awake adds. Volumes are
 * taken from GameSettings in Awake and again in SetVolumes, or set directly by
 * OnAudioVolumeChange.
 */
using System;
using System.Collections;
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    private const int MajorScaleNotes = 9;
    private const int DupLoop = 3;
 
    public AudioClip[] m_chimeclips;
	private AudioSource m_chimeAudioSrc;
    private int m_chimeIdx = 0;

    private AudioSource[] m_audios;
    /// <summary>
    /// Set in Awake, so getInstance returns null before any SFXManager has woken.
    /// </summary>
    private static SFXManager s_instance;
    private static System.Int32 m_sfxSet = 1;
	
	public static void OnChangeMelodySet(int idx)
	{
		m_sfxSet = idx;
	}

	public static SFXManager getInstance()
    {
        return s_instance;
    }
	
	public void SetVolumes()
	{
        Logger.Log("SFX mgr set volues");
		foreach (AudioSource source in m_audios)
		{
			source.volume = GameSettings.SoundVolume;

		}
		m_chimeAudioSrc.volume = GameSettings.SoundVolume;
	}
	
    void Awake()
    {
        m_audios = GetComponents<AudioSource>();
        s_instance = GetComponent<SFXManager>();
		
		// Added after GetComponents runs, so this chime source is not in m_audios and its volume
		// is set separately.
		m_chimeAudioSrc = gameObject.AddComponent<AudioSource>();
		Logger.Log("audio src chime created");
		
        SetVolumes();
    }

    void Start()
    {
    }

    void Update()
    {

    }
    private void OnAudioVolumeChange(float volume)
    {
        Logger.Log("SFXMgr volume change to " + volume); 
		m_chimeAudioSrc.volume = volume;
        foreach (AudioSource source in m_audios)
        {
            source.volume = volume;
        }
    }

    public void PlaySFX(int idx)
    {
        if (GameSettings.GetEnableMelody()){
			
	        if (m_sfxSet == 0)
	        {
                Logger.Log("play sfx " + idx);
                Logger.Log("audio is " + audio);		
	            m_audios[idx].Play();
	        }
	        else if (m_chimeclips.Length>0)
	        {
				m_chimeAudioSrc.PlayOneShot(m_chimeclips[m_chimeIdx]);
				// Steps through the clips in a cycle; with 4 clips the index goes 0, 1, 2, 3, 0.
				m_chimeIdx = (m_chimeIdx+1)%m_chimeclips.Length;
	        }
	        else
			{
				Logger.Log("NO chime clips assigned");
			}
		}
    }

    public void PlaySFXBatch(ArrayList idxes)
    {
        if (GameSettings.GetEnableMelody())
		{
	        if (m_sfxSet == 0)
	        {
				// For each note, playFlags holds which of the DupLoop copies plays next. m_audios
				// then needs MajorScaleNotes*DupLoop sources; note 2 played four times uses
				// sources 2, 11, 20 and then 2 again.
				int[] playFlags = new int[MajorScaleNotes];
	            int count = 0;
	            foreach (int idx in idxes)
	            {
	                // The nth note in the batch is passed n*NoteDuration as its Play delay, so the
	                // notes sound one after another.
	                ulong offset = (ulong)(GameDefines.NoteDuration * count);
					m_audios[idx + (playFlags[idx])*MajorScaleNotes].Play(offset);
	                playFlags[idx] = (playFlags[idx]+1)%DupLoop;
	                count++;
	            }
	        }
	        else if (m_chimeclips.Length>0)
	        {
				
				// Plays a single chime for the whole batch, however many indices it holds.
				m_chimeAudioSrc.PlayOneShot(m_chimeclips[m_chimeIdx]);
				
				m_chimeIdx = (m_chimeIdx+1)%m_chimeclips.Length;
	        }
	        else
	            Logger.Log("NO chime clips assigned");
		}

    }

}
