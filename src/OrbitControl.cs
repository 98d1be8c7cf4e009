/*
 * Circles an object around its local origin, starting at startAngle.
 */
using UnityEngine;

public class OrbitControl : MonoBehaviour {
	private const float TwoPi = Mathf.PI*2;
	public float startAngle;
	
	private float currAngle;
	
	public 	float radius = 0.2f; 
	public 	float angularVelocity=  TwoPi/1.0f;
	
	// Use this for initialization
	void Start () {
		currAngle = startAngle;
		//rotate to initial angle
		transform.localPosition = calculatePos(currAngle);
		
		AlphaAnimator anim = AlphaAnimator.getAnimatorComponent(gameObject);
		anim.flash(Random.Range(1.5f,3.0f));
		
	}
	
	// Update is called once per frame
	void Update () {
		currAngle+=angularVelocity*Time.deltaTime;

		// Wrapping once per frame keeps the angle within 0 to 2π for either direction of spin.
		if(currAngle> TwoPi)
		{
				currAngle -=TwoPi;
		}
		else if(currAngle<0)
		{
			currAngle+=TwoPi;
		}
		
		transform.localPosition = calculatePos(currAngle);
	}
	
	Vector3 calculatePos(float angle)
	{
		// Sine for x and cosine for y put angle 0 at (0, radius), so positive angles turn
		// clockwise; the default speed is one turn per second.
		float x = radius  * Mathf.Sin(angle);
		float y = radius  * Mathf.Cos(angle);
		
		return new Vector3(x,y,0.0f);
	}
}
