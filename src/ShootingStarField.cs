/*
 * Spawns scaled copies of ShootingStarProto at random points inside a rectangle, at intervals that
 * vary randomly around GenerationInterval.
 */
using UnityEngine;

public class ShootingStarField : MonoBehaviour {
	
	public Vector2 TopLeftBound;
	public Vector2 BottomRightBound;
	
	public float GenerationInterval = 4.0f;
	public float Flucutation = 1.0f;
	public float ScaleFactor = 1.0f;
	
	public GameObject ShootingStarProto;
	
	/// <summary>
	/// Counts seconds since the last spawn; the first spawn waits exactly GenerationInterval.
	/// </summary>
	private float timePassed = 0;
	private float randomInterval = 0;
	// Use this for initialization
	void Start () {
		
		randomInterval = GenerationInterval;
	}
	
	// Update is called once per frame
	void Update () {
		
		timePassed += Time.deltaTime;
		if (timePassed > randomInterval) {
			Vector3 randomPoint = Vector3.zero;
			
			randomPoint.x = Random.Range(TopLeftBound.x, BottomRightBound.x);
			// BottomRightBound.y is the lower limit and TopLeftBound.y the upper one.
			randomPoint.y = Random.Range(BottomRightBound.y, TopLeftBound.y);
			randomPoint.z = -0.3f;
			GameObject star = (GameObject) Instantiate(ShootingStarProto, randomPoint, Quaternion.identity);
			star.transform.localScale *= ScaleFactor;
			
			timePassed = 0.0f;
			// With the defaults 4.0 and 1.0, the next wait falls between 3 and 5 seconds.
			randomInterval = GenerationInterval + Random.Range(-Flucutation, Flucutation);
		}
	}
}
