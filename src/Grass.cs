/*
 * Replays the attached tk2dAnimatedSprite at random intervals between mininterval and maxinterval
 * seconds, with each TriggerAnim call scheduling the next one through Invoke.
 */
using UnityEngine;

public class Grass : MonoBehaviour
{
	
	tk2dAnimatedSprite m_anim = null; 
	
	public float mininterval = 1f; 
	public float maxinterval = 3f; 
	// Use this for initialization
	
	
	void Awake()
	{
		m_anim = GetComponent<tk2dAnimatedSprite>();
	}
	
	void Start ()
	{
		Invoke("TriggerAnim", UnityEngine.Random.Range(mininterval, maxinterval)); 
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void TriggerAnim()
	{
		m_anim.Play(); 
		Invoke("TriggerAnim", UnityEngine.Random.Range(mininterval, maxinterval) ); 
	}
}
