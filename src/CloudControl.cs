/*
 * Drifts this object sideways with the wind value shared by every instance, and wraps it to the
 * far boundary after it crosses the boundary it is heading toward.
 */
using UnityEngine;

public class CloudControl : MonoBehaviour
{
	private const float leftBoundary = -1.74f;

	private const float rightBoundary = 1.74f;

	private static float s_windDir = -1f;

	private float m_speed = 0.1f;

	private void Start()
	{
	}

	private void Update()
	{
		if (s_windDir < 0f && base.transform.position.x < leftBoundary)
		{
			base.transform.position = new Vector3(rightBoundary, base.transform.position.y, base.transform.position.z);
		}
		else if (s_windDir > 0f && base.transform.position.x > rightBoundary)
		{
			base.transform.position = new Vector3(leftBoundary, base.transform.position.y, base.transform.position.z);
		}
		else
		{
			// Speed 0.1 and wind -1 give 0.1 units leftward per second; on a frame that wraps, the
			// object does not move.
			float d = this.m_speed * s_windDir * Time.deltaTime;
			base.transform.Translate(new Vector3(d, 0f, 0f));
		}
	}
}
