/*
 * Static helpers that turn an ArrayList of GameObjects into a typed array or into their positions,
 * keeping list order.
 */
using UnityEngine;
using System.Collections;

public class DataUtility
{
	public static GameObject[] convertArrayListToArray( ArrayList gameobjectList )
	{
		GameObject[] jewelList = new GameObject[ gameobjectList.Count ];
		for( int i = 0; i < gameobjectList.Count; ++i )
		{
			// Every element must be a GameObject, or the cast throws.
			jewelList[i] = (GameObject)gameobjectList[i];
		}
		return jewelList;
	}
	
	public static Vector3[] getObjectPositions( ArrayList gameobjectList )
	{
		Vector3[] positions = new Vector3[gameobjectList.Count];
		
		for( int i = 0; i < gameobjectList.Count; ++i )
		{
			// transform.position is the world-space position, not the local one.
			positions[i] = ((GameObject)gameobjectList[i]).transform.position;
		}
		
		return positions;
	}
		
}
