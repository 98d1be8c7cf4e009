/*
 * Converts the held mouse button, or else the first touch, into a board cell. It returns null when
 * nothing is pressed, the world point lies outside the board bounds, or the point is too far from
 * the cell centre.
 */
using UnityEngine;

public static class InputHelper
{
	public static ConstVertex2D getHitPosition()
	{
		ConstVertex2D vertex = null;
		
		Vector3 input = Vector3.zero;
	    bool touchDown = false;
	    if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
	    {
	        touchDown = true;
	        input = Input.mousePosition;
	    }
	    else if (Input.touchCount > 0)
	    {
	        touchDown = true;
	        Vector2 touch = Input.touches[0].position;
	        input = new Vector3(touch.x, touch.y, 0);
	    }
		
	    if (touchDown)
	    {
	        Vector3 pos = Camera.main.ScreenToWorldPoint(input);
			if (pos.x >= GameDefines.leftMargin && pos.x <= GameDefines.leftMargin + GameDefines.MAX_X * GameDefines.perGridWidth &&
				pos.y >= GameDefines.bottomMargin && pos.y <= 2.3874998f)
            {
                // Example with leftMargin 0 and perGridWidth 1: x 2.3 gives hitx 2, and the cell
                // centre is at x 2.5.
                int hitx = (int)((pos.x - GameDefines.leftMargin) / GameDefines.perGridWidth);
                int hity = (int)((pos.y - GameDefines.bottomMargin) / GameDefines.perGridHeight);
                float centerx = GameDefines.leftMargin + (hitx + 0.5f) * GameDefines.perGridWidth;
                float centery = GameDefines.bottomMargin + (hity + 0.5f) * GameDefines.perGridHeight;
                var posOfHit = new Vector3(centerx, centery, pos.z);
                float delta = (pos - posOfHit).magnitude;
				
                // Points within half a cell width of the centre are accepted, so presses near cell
                // corners or borders return null.
                if (delta < (GameDefines.perGridWidth / 2))
                {
					vertex = new ConstVertex2D();
					vertex.x = hitx;
					vertex.y = hity;
                }
            }
	    }
		
		return vertex;
	}
}
