/*
 * Scrolls note markers from right to left across a panel, one marker per key value, reusing hidden
 * markers from a pool. AddMusicNote places each new marker at rightx, or behind the previous
 * marker, hidden until it scrolls into range. Update moves the markers left and returns those past
 * leftx to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicVisualizer : MonoBehaviour {
	
	const float noteScale = 13.0f;
	
	public GameObject m_musicVisualPanel;
	public GameObject musicnoteProto;
	public Color[] m_colorSamples;
	
	List<GameObject> m_musicPool = new List<GameObject>();
	List<GameObject> m_movingNotes = new List<GameObject>();
	
	//moving speed to the left
	private float movingspeed = 50f;
	private float bottomy  = -406f;
	private float height = 80f;
	private float deltay = 8.888889f;
	
	private float leftx =-100f;
	private float width = 240f;
	private float rightx =140f;
	private float deltax = 20f;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(m_movingNotes.Count>0)
		{
			MoveMusicNotes(Time.deltaTime);
		}
	}
	
	void MoveMusicNotes(float deltaTime)
	{
		//remove notes if too left
		
		List<GameObject> removeList = new List<GameObject>();
		foreach(GameObject note in m_movingNotes)
		{
			// Markers at or past leftx are collected in removeList, because changing m_movingNotes
			// inside the foreach would throw.
			if(note.transform.localPosition.x<=leftx)
			{
				note.active = false;
				removeList.Add(note);
				continue;
			}
			
			float currx = note.transform.localPosition.x - movingspeed* deltaTime;
			note.transform.localPosition = new Vector3(currx, 
					note.transform.localPosition.y, note.transform.localPosition.z);
			// A queued marker becomes visible once it reaches rightx; at 50 units per second it
			// crosses the 240-unit span in 4.8 s.
			if(!note.active && currx <= rightx)
			{
				note.active = true;	
			}
		}
		
		foreach(GameObject note in removeList)
		{
			m_musicPool.Add(note);
			m_movingNotes.Remove(note);
		}
		
	}
	
	public void AddMusicSeq(ArrayList keys)
	{
		foreach(int key in keys)
		{
			AddMusicNote(key);	
		}
	}
	
	public void AddMusicNote(int keyval)
	{
		GameObject newnote = null;		
		if(m_musicPool.Count>0)
		{
			newnote = m_musicPool[0];
			m_musicPool.RemoveAt(0);
		}
		else
		{
			newnote = NGUITools.AddChild(m_musicVisualPanel, musicnoteProto);
			newnote.transform.localScale = new Vector3(noteScale,noteScale,noteScale);
		}
		
		float localx = rightx;
		
		// Height grows with the key: key 9 gives -406 + 9 × 8.888889 ≈ -326.
		float localy = bottomy+keyval*deltay;

		//make sure there's no overlap with previous note
		if(m_movingNotes.Count>0)
		{
			GameObject lastNote = m_movingNotes[m_movingNotes.Count-1];
			// If the last marker is still within 20 units of rightx, the new one is placed 20
			// units to the right of it.
			if(lastNote.transform.localPosition.x >= rightx-deltax)
			{
				localx = lastNote.transform.localPosition.x+deltax;
			}
		}
		
		newnote.transform.localPosition = new Vector3(localx,localy,0f);
		
		Color clr = m_colorSamples[keyval%m_colorSamples.Length];
		newnote.GetComponent<UISlicedSprite>().color = clr;
		
		newnote.active = false;
		m_movingNotes.Add(newnote);		
	}
}
