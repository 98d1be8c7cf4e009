/*
 * Queues short melodic notes and plays them on a beat grid through this object's AudioSource.
 * PlaySFXBatch wraps pitch indexes as MusicNote objects, and AddMelodies gives each one a start
 * time that follows the previous queued note. FixedUpdate advances a private clock and plays every
 * note that is due, oldest first. Start must run before notes are queued, because it sets the beat
 * length and the instance that getInstance returns.
 */
using UnityEngine;
using System.Collections;

public class MusicNote
{
	public float Duration = 0.5f;
	public int MelodySet;
	public int Pitch;
	public float PlayTime;
}


public class MelodyComposer : MonoBehaviour {
	

	
	public AudioClip []MelodyScale1;
	public AudioClip []MelodyScale2;
	public int NumOfMelodySets = 2;
	public int Tempo = 110;
	
	public int MelodySetIdx = 0;
	ArrayList melodyQ = new ArrayList();
	private float BeatDuration; 
	
	AudioSource m_audioSrc;
	
	
	static MelodyComposer s_instance = null;
	public static MelodyComposer getInstance()
	{
		return s_instance;	
	}
	
	float m_Time;
	// Use this for initialization
	void Start () {
		s_instance = GetComponent<MelodyComposer>();
		m_Time = Time.fixedTime;
    	m_audioSrc = GetComponent<AudioSource>();
		// At Tempo 110 a beat lasts 60/110 ≈ 0.545 s, so a 0.5-beat note takes about 0.27 s.
		BeatDuration = 60f/Tempo;		
	}
	
	public float getBeatDuration()
	{
		return BeatDuration;	
	}

	/// <summary>
	/// Add the melody to melody Q, so it will be playback in sequence.
	/// </summary>
	/// <param name="idxes"> The indexed of the playing notes </param>
	public void PlaySFXBatch(ArrayList idxes)
	{
		PlaySFXBatch(idxes, MelodySetIdx);
	}
	
	public void PlaySFXBatch(ArrayList idxes, int MelodySetIdx)
	{
		ArrayList notes = new ArrayList();
		int i =0;
		foreach(int idx in idxes)
		{	
			MusicNote note = new MusicNote();
			note.MelodySet = MelodySetIdx;
			note.Pitch = idx;
			note.Duration = 0.5f;
			i++;
			notes.Add(note);
		}
		AddMelodies(notes);
	}
	
	/// <summary>
	/// Add the MusicNote to playback Q
	/// </summary>
	/// <param name="notes">Notes.</param>
	public void AddMelodies(ArrayList notes)
	{
		// With an empty queue the batch starts at the current clock, so its first note plays on
		// the next FixedUpdate; otherwise it follows on from the end of the last queued note.
		float currTime = m_Time;
		
		if(melodyQ.Count>0)
		{
			MusicNote lastNote = melodyQ[melodyQ.Count-1]as MusicNote;
			currTime = lastNote.PlayTime + lastNote.Duration* BeatDuration;
		}
		
		foreach(MusicNote note in notes)
		{
			note.PlayTime = currTime;
			melodyQ.Add(note);
			
			currTime +=  note.Duration * BeatDuration;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate()
	{
		m_Time += Time.fixedDeltaTime;
		
		bool done = false;
		while(!done)
		{
		
			if(melodyQ.Count == 0)
			{
				done =true;
				break;
			}
			
			MusicNote note = melodyQ[0]as MusicNote;
			// The queue is in time order, so the loop stops at the first note that is not yet due;
			// set 0 plays from MelodyScale1 and set 1 from MelodyScale2.
			if(note.PlayTime <= m_Time)
			{
				if(note.MelodySet ==0)
				{
					m_audioSrc.PlayOneShot( MelodyScale1[note.Pitch]);
				}
				else if(note.MelodySet ==1)
				{
					m_audioSrc.PlayOneShot( MelodyScale2[note.Pitch]);
				}
				melodyQ.Remove(note);
			}
			else
			{
				done = true;
			}
		}
	}
}
