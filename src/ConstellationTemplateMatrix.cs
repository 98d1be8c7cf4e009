/*
 * Keeps a constellation drawing on a doubled grid where vertex (x, y) sits at cell (2x, 2y) and an
 * edge sits at the cell between its two vertices. compare aligns the shapes by the corner of their
 * bounding boxes and then checks cell by cell, so two shapes match wherever they sit on the grid.
 */
using System;
using UnityEngine;

public class ConstellationTemplateMatrix
{
	private byte[,] m_templateMatrix;
	
	/// <summary>
	/// Each axis holds MAX vertex positions plus the MAX-1 gaps between them; with MAX_X of 5, xdim
	/// is 9.
	/// </summary>
	private int xdim = GameDefines.MAX_X*2-1;
	private int ydim = GameDefines.MAX_Y*2-1;
	
	public ConstellationTemplateMatrix ()
	{
		m_templateMatrix = new byte[xdim, ydim];
	}
	
	public void reset()
	{
		Array.Clear(m_templateMatrix, 0, m_templateMatrix.Length);
	}
	
	public byte[,] getTemplateMatrix()
	{
		return m_templateMatrix;
	}
	
	public void printOutMatrix()
	{
		for( int i = ydim-1; i >= 0; --i )
		{
			string s = "[ ";
			for( int j = 0; j < xdim; j++ )
			{
				s += m_templateMatrix[j,i].ToString()+ " ";
			}
			s += " ]";
			Logger.Log(s);
		}
	}
	
	public bool compare( ConstellationTemplateMatrix objref  )
	{
		byte[,] matrix = objref.getTemplateMatrix();
		
		int[] srcBound = {-1,-1};
		int[] refBound = {-1,-1};
		
		{
			bool bFoundStart = false;
			// srcBound and refBound get the first column and the first row holding any nonzero
			// cell, each found separately. Together they are the corner of each shape's bounding
			// box rather than one occupied cell.
			for( int i = 0; i < xdim; i++ )
			{
				for( int j = 0; j < ydim; j++ )
				{
					if( m_templateMatrix[i ,j] > 0 )
					{
						srcBound[0] = i;
						bFoundStart = true;
						break;
					}
				}
				
				if( bFoundStart )
				{
					break;
				}
			}
			
			bFoundStart = false;
			
			for( int j = 0; j < ydim; j++ )
			{
				for( int i = 0; i < xdim; i++ )
				{
					if( m_templateMatrix[i, j] > 0 )
					{
						srcBound[1] = j;
						bFoundStart = true;
						break;
					}
				}
				
				if( bFoundStart )
				{
					break;
				}
			}
			
			bFoundStart = false;
			
			for( int i = 0; i < xdim; i++ )
			{
				for( int j = 0; j < ydim; j++ )
				{
					if( matrix[i, j] > 0 )
					{
						refBound[0] = i;
						bFoundStart = true;
						break;
					}
				}
				
				if( bFoundStart )
				{
					break;
				}
			}
			
			bFoundStart = false;
			
			for( int j = 0; j < ydim; j++ )
			{
				for( int i = 0; i < xdim; i++ )
				{
					if( matrix[i, j] > 0 )
					{
						refBound[1] = j;
						bFoundStart = true;
						break;
					}
				}
				
				if( bFoundStart )
				{
					break;
				}
			}
			
		}
		Logger.Log("bound is "+ srcBound[0].ToString()+ "," + srcBound[1].ToString() +"   " + refBound[0].ToString()+ ","+refBound[1].ToString() );
		// Do comparison here
		bool same = false;
		// If either matrix is empty its bound stays -1 and the result is false, even when both
		// matrices are empty.
		if( srcBound[0] >=0 && srcBound[1] >= 0 && refBound[0] >= 0 && refBound[1] >= 0 )
		{
			same = true;
			
			// Walks xdim by ydim cells from each shape's corner: with xdim 9, srcBound[0] 2 and
			// refBound[0] 4, i runs 2 to 10 while sx runs 4 to 12.
			for( int i = srcBound[0]; i < xdim + srcBound[0]; i++ )
			{
				for( int j = srcBound[1]; j < ydim + srcBound[1]; j++ )
				{
					int sx = i - srcBound[0] + refBound[0];
					int sy = j - srcBound[1] + refBound[1];
					// A cell beyond the grid on either side counts as empty, so both shapes are
					// compared in full.
					byte src = ( i < xdim && j < ydim ) ? m_templateMatrix[i,j] : (byte)0;
					byte dst = ( sx < xdim && sy < ydim ) ? matrix[sx, sy] : (byte)0;
					if( src != dst )
					{
						same = false;
						break;
					}
				}
				if( !same  )
				{
					break;
				}
			}
		}
		
		return same;
	}
	
	// set vertex
	public void setVertex( int x, int y )
	{
		// x and y must lie within the grid's vertex range, or the array access throws.
		m_templateMatrix[x*2, y*2] = 1;
		Logger.Log("setVertex "+ x.ToString()+ "," + y.ToString());
	}
	
	// remove vertex
	public void rmVertex( int x, int y )
	{
		m_templateMatrix[x*2, y*2] = 0;
		Logger.Log("rmVertex "+ x.ToString()+ "," + y.ToString());
	}
	
	// add edge
	public void setEdge( int x1, int y1, int x2, int y2 )
	{
		// Assumes the two vertices are neighbours: a changing axis maps to the odd cell between
		// them and an unchanged axis to its even cell. (1,2)-(2,2) lands on (3,4), and (1,1)-(2,2)
		// lands on (3,3), the same cell as (1,2)-(2,1).
		int newX = 0;
		if( x1 != x2)
		{
			newX = ( Math.Min(x1, x2) * 2 + 1);
		}
		else
		{
			newX = x1 * 2;
		}
		int newY = 0;
		if( y1 != y2 )
		{
			newY = ( Math.Min(y1, y2) * 2 + 1);
		}
		else
		{
			newY = y1 * 2;
		}
		
		m_templateMatrix[newX,newY] = 1;
		Logger.Log("setEdge "+ x1.ToString()+ "," + y1.ToString() + "," +x2.ToString()+ "," + y2.ToString());
	}
	
	// rm edge
	public void rmEdge( int x1, int y1, int x2, int y2 )
	{
		// Uses the same mapping as setEdge, so it clears exactly the cell that setEdge set for
		// that pair.
		int newX = 0;
		if( x1 != x2)
		{
			newX = ( Math.Min(x1, x2) * 2 + 1);
		}
		else
		{
			newX = x1 * 2;
		}
		int newY = 0;
		if( y1 != y2 )
		{
			newY = ( Math.Min(y1, y2) * 2 + 1);
		}
		else
		{
			newY = y1 * 2;
		}
		
		m_templateMatrix[newX,newY] = 0;
		Logger.Log("rmEdge "+ x1.ToString()+ "," + y1.ToString() + "," +x2.ToString()+ "," + y2.ToString());
	}
}
