/*
 * Draws a moving sine wave on a 100-point LineRenderer each frame and drifts the object right,
 * wrapping it from x 2 back to -2.
 */
using UnityEngine;
public class Wind : MonoBehaviour {
	public Vector2 offset;
	public float lengthscale1 = 1.0f;
	public float yscalefactor = 0.5f;
	public float omega = 2.0f;
	public float xscalefactor = 0.1f;
	private LineRenderer line;
	private int numberOfPoints = 100;		
	// Use this for initialization
	void Start () {
		line = GetComponent<LineRenderer>();
		line.SetVertexCount (numberOfPoints);
	}
	
	// Update is called once per frame
	void Update () {
		int i;
		// With lengthscale1 at 1, wave inputs sit 0.01 apart and xscalefactor 0.1 spreads the
		// points over 0.099 in x. The phase advances omega radians per second.
		float step = lengthscale1/numberOfPoints;
		for (i = 0; i < numberOfPoints; i++)
		{
			float x = i * step;
			float y = yscalefactor * Mathf.Sin(x + omega * Time.time);	
			Vector3 v = new Vector3 (x * xscalefactor,y,-2.0f);
			line.SetPosition(i,v);
		}
		
		if (transform.position.x < 2f) {
			transform.Translate(xscalefactor * omega * Time.deltaTime, 0,0 );
		} else {
			transform.position = new Vector3(-2.0f,transform.position.y ,transform.position.z);
		}
		
	}
}
