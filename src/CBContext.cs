using System.Collections;
using UnityEngine;

/// <summary>
/// What an AsyncAnim works on: the pieces, the board cell, the board and controller, extra
/// parameters by name and the direction pieces fall in.
/// </summary>
public class CBContext
{
	public GameObject target;
	public GameObject[] targets;
	public int x;
	public int y;
	public LevelData data;
	public LevelLogic levelLogic;
	public Hashtable extraParams;
	public Vector3 position;
	public Vector3[] positions;
	public SM_Direction currDir = SM_Direction.DirDown;
}
