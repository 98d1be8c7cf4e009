/*
 * Holds a source rectangle and the destination x, y for one screen read.
 */
using UnityEngine;

public class ScreenReadReq {
	public Rect srcRect;
	public int destX, destY;
}
