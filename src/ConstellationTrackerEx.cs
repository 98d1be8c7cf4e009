using UnityEngine;

public class ConstellationTrackerEx : IConstellationTracker {

	// Use this for initialization
	void 
	Start () {
	
	}
	
	// Touch down event
	override public bool OnStarTouchStart( int hitx, int hity)
	{
		Logger.Log("Const Tracker Ex Start");
		bool retVal = false;
		if( !m_data.m_board[hitx,hity].renderer.enabled )
		{
			// If start touch on a wrong position, directly set last star to null
			// This will skip the touch moved event before touch end come in
			m_lastStar = null;
			return false;
		}
		
		// Check for piece type
		// The basket is empty, current becomes the new type to join
		// or matching same type of stars
		if( m_starList.Count == 0 || m_data.m_pieces[ hitx, hity].type == m_currType )
		{
			if( m_starList.Count == 0 )
			{
				m_currType = m_data.m_pieces[ hitx, hity].type;
			}
			m_lastStar = m_data.m_board[hitx, hity];
			// This index equals the new star's position only when the star is appended just below;
			// for a star already in the list it points one past the end.
			m_lastStarIdx = m_starList.Count;
			if( !m_starList.Contains( m_data.m_board[hitx, hity] ) )
			{
				// store star to array
				m_starList.Add( m_data.m_board[hitx, hity] );
				
				StarHighLight(hitx, hity);
				addVertex(hitx, hity);
				retVal = true;
			}
		}
		else
		{
			// Set last star to null, indicate touch start need to be called again
			m_lastStar = null;
		}
		
		return retVal;
	}
	
	// Detect if two stars are the same type and are together in same level
	// if it is sane type and they are in the same level, then put them into the 'basket'
	// (will be stored in an array)
	override public bool OnStarTouchMoved( int hitx, int hity) 
	{
		Logger.Log("Const Tracker Ex Moved");
		bool retVal = false;
		
		// Check for piece type
		// The basket is empty,
		// or matching same type of stars
		if( !m_data.m_board[hitx,hity].renderer.enabled )
		{
			// if turns black, quit the line drawing immediately
			m_lastStar = null;
			return false;
		}
		
		if( m_starList.Count == 0 )
		{
			// Some times onTouchStart isn't properly called(after loading a new screen with the script ), call touch start here to try again
			retVal = OnStarTouchStart( hitx, hity );
		}
		else if( m_data.m_pieces[ hitx, hity].type == m_currType )
		{
			if( !m_starList.Contains( m_data.m_board[hitx, hity] ) )
			{
				// store star to array
				m_starList.Add( m_data.m_board[hitx, hity] );
				
				addVertex(hitx, hity);
				retVal = true;
				
				// set line renderer
				if( null != m_lastStar )
				{
					piece lastPointer = m_lastStar.GetComponent<piece>();
					
					// Moves that jump more than one cell add the star without a connecting
					// segment.
					if( Mathf.Abs(hitx - lastPointer.x) <= 1 && Mathf.Abs(hity - lastPointer.y) <= 1 )
					{
						addLineSegment(hitx, hity, lastPointer.x, lastPointer.y );
					}
				}
				
				m_lastStar = m_data.m_board[hitx, hity];
				m_lastStarIdx = m_starList.Count - 1;
				
				StarHighLight(hitx, hity);
			}
			else
			// Star was previously added to star list, but user attempt to draw line over it
			{
				if( null != m_lastStar )
				{
					piece lastPointer = m_lastStar.GetComponent<piece>();
					
					if( Mathf.Abs(hitx - lastPointer.x) <= 1 && Mathf.Abs(hity - lastPointer.y) <= 1 
						&& ( m_data.m_board[hitx, hity] != m_lastStar ) )
					{
						// if edge not found, then add edge
						if( !checkEdgeExists(hitx,hity, lastPointer.x, lastPointer.y ) )
						{
							// Add new line segment to trace the connetion
							addLineSegment( hitx, hity, lastPointer.x, lastPointer.y);
							retVal = true;
						}
						else
						{
							Logger.Log("Edge already exists between "+ hitx.ToString()+ "," + hity.ToString() +"  "+ lastPointer.x.ToString()+ "," + lastPointer.y.ToString());
						}
					}
					else
					{
						Logger.Log("Not neighbours between "+ hitx.ToString()+ "," + hity.ToString() +"  "+ lastPointer.x.ToString()+ "," + lastPointer.y.ToString());
					}
				}
				
				m_lastStar = m_data.m_board[hitx, hity];
				m_lastStarIdx = m_starList.IndexOf( m_lastStar );
			}
		}
		else
		{
			// Touching another star type breaks the line but keeps the stars traced so far.
			m_lastStar = null;
		}
		
		return retVal;
	}
	
}
