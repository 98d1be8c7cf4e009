/*
 * Floats a note sprite upward while swaying it sideways. When it has risen far enough it is handed
 * back through objRecycleFunc, or destroyed if no handler is attached. Start records the start
 * position and picks a random animation clip; SetActive restarts the rise.
 */
using UnityEngine;

public class MusicNoteAnimation : MonoBehaviour {
	public delegate void ObjectRecycleEvent(GameObject obj);
	public event ObjectRecycleEvent objRecycleFunc;
	private Vector3 orgPos;
	private float totalDisplacement;
	private float initialShift;
	public float upspeed = 0.2f;
	private float xdisplacement = 0.2f;
	private float omega = 4.0f;
	
	private bool isActive = true;
	
	// Use this for initialization
	void Start () {
		resetPos();
		randColor();
	}
	
	public void SetActive()
	{
		isActive = true;	
		totalDisplacement = 0;
	}
	
	/// <summary>
	/// Each call also multiplies upspeed by a random 0.9–1.1, on top of the factors from earlier
	/// calls.
	/// </summary>
	public void resetPos()
	{
		initialShift = Random.Range(0,1.57f);
		orgPos = transform.position;
		
		
		//amounts of y is random 
		upspeed*= Random.Range(0.9f,1.1f);
	}
	
	public void randColor()
	{
		tk2dAnimatedSprite animatedSprite = GetComponent<tk2dAnimatedSprite>();
		if(animatedSprite)
		{			
			animatedSprite.Play(Random.Range(0,5));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isActive)
		{
			float dx = xdisplacement*Mathf.Sin(initialShift+omega*Time.time);
			float dy = upspeed * Time.deltaTime; 
			totalDisplacement += dy;
			
			// The note stops after rising 0.6 units in total; at the default 0.2 per second that
			// takes about 3 s.
			if(totalDisplacement>1.0f*0.6f)
			{
				isActive = false;
				if (objRecycleFunc != null) {
					objRecycleFunc.Invoke(gameObject);
				}
				else
				{
					Destroy(gameObject);
				}
			}

			transform.position =  new Vector3(orgPos.x+dx, transform.position.y+dy, orgPos.z); 
		}
	}
}
