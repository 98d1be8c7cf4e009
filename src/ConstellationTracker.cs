using System;
using UnityEngine;

public class ConstellationTracker : IConstellationTracker 
{
	// Use this for initialization
	void  Start () {
	
	}

	// detect if two stars are the same type and are together in same level
	// if it is sane type and they are in the same level, then put them into the 'basket'
	// (will be stored in an array)
	public override bool OnStarTouchMoved( int hitx, int hity) 
	{
		bool retVal = false;
		
		// Check for piece type
		// The basket is empty,
		// or matching same type of stars
		if( !m_data.m_board[hitx,hity].renderer.enabled )
		{
			return false;
		}
		
		if( m_starList.Count == 0 )
		{
			m_starList.Add( m_data.m_board[hitx, hity] );
			m_currType = m_data.m_pieces[ hitx, hity].type;
			retVal = true;
			
			m_lastStar = m_data.m_board[hitx, hity];
			
			// Set index
			m_lastStarIdx = 0;
			StarHighLight(hitx, hity);
			
			addVertex( hitx, hity );
		}
		else if( m_data.m_pieces[ hitx, hity].type == m_currType )
		{
			if( !m_starList.Contains( m_data.m_board[hitx, hity] ) )
			{
				bool bNearByFound = false;
				
				piece lastPiece = m_lastStar.GetComponent<piece>();
				
				int j = m_starList.Count - 1;
				
				// Search backward
				for( int i = m_starList.Count-1 ; i >= 0; i-- )
				{
					GameObject star = m_starList[i] as GameObject;
					piece newPiece = star.GetComponent<piece>();
					if( Mathf.Abs(hitx - newPiece.x) <= 1 && Mathf.Abs(hity - newPiece.y) <= 1 )
					{
						bNearByFound = true;
						lastPiece = newPiece;
						j = i;
						break;
					}
				}
				
				if( bNearByFound )
				{
					// store star to array
					m_starList.Add( m_data.m_board[hitx, hity] );
					
					addVertex(hitx, hity);
					retVal = true;
					
					// set line renderer
					piece lastPointer = m_lastStar.GetComponent<piece>();
					
					// Prefers linking from the star the finger just left; only when that is not
					// adjacent does it link back to the earlier neighbour found above.
					if( Mathf.Abs(hitx - lastPointer.x) <= 1 && Mathf.Abs(hity - lastPointer.y) <= 1 )
					{
						addLineSegment(hitx, hity, lastPointer.x, lastPointer.y );
					}
					else
					{
						addLineSegment(hitx, hity, lastPiece.x, lastPiece.y );
					}
					
					m_lastStar = m_data.m_board[hitx, hity];
					m_lastStarIdx = m_starList.Count - 1;
					
					StarHighLight(hitx, hity);
				}
			}
			else
			// Star was previously added to star list, but user attempt to draw line over it
			{
				piece lastPointer = m_lastStar.GetComponent<piece>();
				
				// Crossing over an already traced star adds at most one segment, and never a
				// segment from a star to itself.
				if( Mathf.Abs(hitx - lastPointer.x) <= 1 && Mathf.Abs(hity - lastPointer.y) <= 1 
					&& ( m_data.m_board[hitx, hity] != m_lastStar ) )
				{
					// if edge not found, then add edge
					if( !checkEdgeExists(hitx,hity, lastPointer.x, lastPointer.y ) )
					{
						// Add new line segment to trace the connetion
						addLineSegment( hitx, hity, lastPointer.x, lastPointer.y);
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
				
				// The revisited star becomes the new anchor, so tracing can branch from it.
				m_lastStar = m_data.m_board[hitx, hity];
				m_lastStarIdx = m_starList.IndexOf( m_lastStar );
			}
		}
		
		return retVal;
	}
}
