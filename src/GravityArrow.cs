/*
 * Shows the arrow blue while LevelLogic's current direction equals m_direction, and grey
 * otherwise.
 */
using UnityEngine;

public class GravityArrow : MonoBehaviour {
	public SM_Direction m_direction;
	private bool isActive;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		tk2dAnimatedSprite sprite;
		// isActive records the state last shown, so Play runs only when the match changes rather
		// than on every frame.
		if(isActive == false)
		{
			var currentDirection= LevelLogic.GetDirection();
			if(currentDirection == m_direction) 
			{
				sprite = GetComponent<tk2dAnimatedSprite>();
				if(sprite != null)
				{
					sprite.Play("blue");
				}
				
				isActive = true;
			}
		}
		else
		{
			var currentDirection = LevelLogic.GetDirection();
			if(currentDirection != m_direction) 
			{
				sprite = GetComponent<tk2dAnimatedSprite>();
				if(sprite != null)
				{
					sprite.Play("grey");
				}
				isActive = false;
			}
		}
	}
}
