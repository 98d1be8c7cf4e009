/*
 * Spins a loading icon about its local z axis in 45-degree steps, at most once per
 * updateIntervalTime seconds, giving a stepped rather than smooth rotation.
 */
using UnityEngine;

public class LoadingSpriteControl : MonoBehaviour
{
	private float lastTime;
	public float updateIntervalTime = 0.2f;
	
	private float stepDegree = -45;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if (Time.time - lastTime > updateIntervalTime) {
			gameObject.transform.RotateAroundLocal(new Vector3(0,0, 1), 45 * Mathf.Deg2Rad);
			lastTime = Time.time;
		}
	}
}
