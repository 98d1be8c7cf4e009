/*
 * Reads tilt input, smooths it, and turns it into a screen direction or a rotation about Z. On
 * Android and iPhone the input comes from the accelerometer; elsewhere it comes from the
 * Horizontal/Vertical axes. FixedUpdate feeds each fresh reading into a static low-pass filter.
 * getCurrentRotation reads that smoothed value, while getCurrentDirection and getQuantizedRotation
 * take a fresh reading. All state is static, so every caller shares one smoothed value, and it
 * only advances while some instance's FixedUpdate runs.
 */
using UnityEngine;

public class AccelUtility : MonoBehaviour
{
	public static float LowPassKernelWidthInSeconds = 0.4f;
	static float AccelerometerUpdateInterval = 1.0f / 60.0f;
	/// <summary>
	/// (1/60)/0.4 ≈ 0.042, so each step moves the smoothed value about 4% toward the new sample. It
	/// is computed once at static initialization, so later changes to LowPassKernelWidthInSeconds
	/// do not change it.
	/// </summary>
	static float LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;

	static Vector3 lowPassValue;

	public static void LowPassFilter(Vector3 newSample) {
		// Lerp with a fixed factor is exponential smoothing, starting from the zero vector.
		lowPassValue = Vector3.Lerp (lowPassValue, newSample, LowPassFilterFactor);
	}
	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
		LowPassFilter (getInputAccel());
	}

	static Vector3 getInputAccel()
	{
		Vector3 inputA = Vector3.zero;
		// Z stays zero, so later angles are measured in the screen's X/Y plane.
		if (Application.platform == RuntimePlatform.Android ||
		        Application.platform == RuntimePlatform.IPhonePlayer) {
			inputA.x = Input.acceleration.x;
			inputA.y = Input.acceleration.y;
		} 
		else {
			inputA.x = Input.GetAxis ("Horizontal");
			inputA.y = Input.GetAxis ("Vertical");
		}
		return inputA;
	}
	
	public static Vector3 getSmoothAcceleration()
	{
		return lowPassValue;
	}

	public static SM_Direction getCurrentDirection( SM_Direction inputDir)
	{
		SM_Direction ret = inputDir;

		Vector3 acceli = getInputAccel ();
		Vector3 DirectionDown = new Vector3 (0.0f, -1.0f, 0.0f);
			
		// Readings with magnitude 0.3 or less count as too weak, and the passed-in direction is
		// returned unchanged.
		if (acceli.magnitude > 0.3f) {
			// The angle is taken from straight down: (0,-1) gives 0 and DirDown, (0,1) gives 180
			// and DirUp, (-1,0) gives 90 and DirLeft. Angles of 10–80 or 100–170 keep the previous
			// direction.
			float angle = Vector3.Angle (acceli, DirectionDown);
			if (angle < 10.0f) {
				if (ret!=SM_Direction.DirDown) {
					ret = SM_Direction.DirDown;
				}
			} else if (angle > 170.0f) {
				if (ret!=SM_Direction.DirUp) {
					ret = SM_Direction.DirUp;
				}
			} else if (angle>80.0f && angle<100.0f) {
				if (acceli.x<0 && ret!=SM_Direction.DirLeft) {
					ret = SM_Direction.DirLeft;
					
				} else if (acceli.x>0 && ret!=SM_Direction.DirRight) {
					ret = SM_Direction.DirRight;
					
				}
			}
		}
		return ret;
	}
				
	public static Quaternion getCurrentRotation( Quaternion orgRotation)
	{
		Quaternion retR = orgRotation;

		Vector3 accelVec = Vector3.zero;
		accelVec.x = lowPassValue.x;
		accelVec.y = lowPassValue.y;

		Vector3 DirectionDown = new Vector3 (0.0f, -1.0f, 0.0f);
		Vector3 rotateAxis = new Vector3 (0.0f, 0.0f, -1.0f);

			
		// This method uses the smoothed value rather than a fresh reading.
		if (accelVec.magnitude >0.3f ) {

			float angle = Vector3.Angle (accelVec, DirectionDown);
			// Vector3.Angle is unsigned (0–180), so the sign of X picks the turn. For example,
			// (0.5,-0.5) gives 45°, which becomes -45° about (0,0,-1).
			if (accelVec.x>0)
				retR = Quaternion.AngleAxis (-angle, rotateAxis);
			else
				retR = Quaternion.AngleAxis (angle, rotateAxis);
		}
		
		return retR;
	}

	public static Quaternion getQuantizedRotation( Quaternion orgRotation)
	{
		Quaternion retR = orgRotation;
		
		Vector3 accelVec = getInputAccel ();
		Vector3 DirectionDown = new Vector3 (0.0f, -1.0f, 0.0f);
		Vector3 rotateAxis = new Vector3 (0.0f, 0.0f, -1.0f); 
			

		if (accelVec.magnitude >0.3f ) {
			float angle = Vector3.Angle (accelVec, DirectionDown);
			// The angle snaps to 0, 90 or 180 only inside those 10° windows; otherwise orgRotation
			// is returned.
			if (angle<10 || angle>170 || (angle>80f && angle<100)) {
				if (angle<10)
					angle = 0;
				if (angle>170)
					angle = 180.0f;
				if (angle>80f && angle<100.0f)
					angle = 90.0f;
				
				if (accelVec.x>0)
					retR = Quaternion.AngleAxis (-angle, rotateAxis);
				else
					retR = Quaternion.AngleAxis (angle, rotateAxis);
			}
		}
		
		return retR;
	}

}
