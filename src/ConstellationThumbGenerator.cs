/*
 * Draws a level preview as NGUI children of parentGUI: one star object per vertex and one scaled,
 * rotated line object per edge, fitted into a square GUIDim wide. GenerateThumbnail removes the
 * previous drawing and then stores the scale and centring offsets in fields. getVertexPosition and
 * setEdgeAttributes read those fields, so they give meaningful results only after
 * GenerateThumbnail has set them, and only after Awake has set the bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ConstellationThumbGenerator : MonoBehaviour {
	
	public float GUIDim = 450.0f;
	
	public GameObject parentGUI;
	public GameObject starVertexProto;
	
	public GameObject lineProto;
	public float LineWidth = 3.0f;
	
	public float StarWidth = 30.0f;
	
	private List<GameObject> m_vertexList = new List< GameObject >();
	private List<GameObject> m_edgeList = new List< GameObject >();
	
	private float m_leftBound;
	private float m_bottomBound;
	
	private ConstBound2D m_bound;
	
	private float delta;
	private float leftOffset;
	private float bottomOffset;
	
	void Awake()
	{
		// Puts the drawing area's lower-left corner at minus half of GUIDim on each axis, so the
		// square is centred on parentGUI's origin.
		m_leftBound = -GUIDim/2.0f;
		m_bottomBound = -GUIDim/2.0f;
		Logger.Log("left and bottom bound "+ m_leftBound.ToString() + "," + m_bottomBound.ToString() );
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	private void ClearAll()
	{
		foreach( var obj in m_vertexList )
		{
			Destroy( obj );
		}
		m_vertexList.Clear();
		
		foreach( var obj in m_edgeList )
		{
			Destroy( obj );
		}
		m_edgeList.Clear();
	}
	
	Vector3 getVertexPosition( ConstVertex2D vertex )
	{
		return new Vector3( m_leftBound + leftOffset + (vertex.x - m_bound.minx) * delta ,
							m_bottomBound + bottomOffset + ( vertex.y - m_bound.miny ) * delta ,
							0.0f );
	}
	
	public void GenerateThumbnail( List<ConstVertex2D> vertexList, List<ConstEdge2D> edgeList, ConstBound2D bound )
	{
		// Destroys the previous preview's objects so that repeated previews do not pile up under
		// parentGUI.
		ClearAll();
		
		Logger.Log("Bound is x, y "+ bound.minx.ToString() + "," + bound.maxx.ToString() +"   "
									+ bound.miny.ToString() + "," + bound.maxy.ToString());
		
		int xLen = bound.maxx - bound.minx;
		int yLen = bound.maxy - bound.miny;
		m_bound = bound;
		Logger.Log("xLen yLen "+ xLen.ToString() + "," + yLen.ToString() );
		// One scale serves both axes and is taken from the longer span plus two steps of margin.
		// GUIDim 450 with xLen 4 and yLen 2 gives delta 75, leftOffset 75 and bottomOffset 150, so
		// the bound's minimum vertex lands at (-150, -75).
		delta = xLen > yLen ? GUIDim / ( xLen + 2 ) : GUIDim / (yLen + 2);
		
		leftOffset = (GUIDim - xLen*delta )/2.0f;
		bottomOffset = (GUIDim - yLen*delta )/2.0f;
		
		// Render vertex
		foreach(ConstVertex2D vertex in vertexList )
		{
			Vector3 newPos = getVertexPosition(vertex);
			GameObject newStarVertex = NGUITools.AddChild( parentGUI, starVertexProto );
			
			newStarVertex.transform.localScale = new Vector3(StarWidth, StarWidth, 1.0f );
			newStarVertex.transform.localPosition = newPos;
			m_vertexList.Add( newStarVertex );
		}
		
		// Render edge
		foreach(ConstEdge2D edge in edgeList )
		{
			ConstVertex2D vertex1 = vertexList.Where( vertex => vertex.index == edge.VertIdx1 ).FirstOrDefault();
			ConstVertex2D vertex2 = vertexList.Where( vertex => vertex.index == edge.VertIdx2 ).FirstOrDefault();
			
			GameObject newEdge = NGUITools.AddChild( parentGUI, lineProto );
			// A y scale of delta makes a line one grid step long; setEdgeAttributes then moves and
			// turns it.
			newEdge.transform.localScale = new Vector3( LineWidth, delta, 1.0f );
			newEdge.transform.localRotation = Quaternion.identity;
			setEdgeAttributes( newEdge, vertex1, vertex2 );
			m_edgeList.Add( newEdge );
		}
	}

	// Normalize edge scaling and rotation value based on two verticies
	void setEdgeAttributes( GameObject edge, ConstVertex2D ver1, ConstVertex2D ver2)
	{
		// Each edge is anchored at its lower or left vertex and turned so its local y axis points
		// at the other vertex. Vertical edges stay unrotated, horizontal ones turn -90 degrees,
		// rising diagonals -45 and falling diagonals -135.
		if( ver1.x == ver2.x)
		{
			Vector3 vec;
			if( ver1.y < ver2.y )
			{
				vec = getVertexPosition( ver1 );
			}
			else
			{
				vec = getVertexPosition( ver2 );
			}
			
			edge.transform.localPosition = vec;
		}
		else if( ver1.y == ver2.y)
		{
			Vector3 vec;
			if( ver1.x < ver2.x )
			{
				vec = getVertexPosition( ver1 );
			}
			else
			{
				vec = getVertexPosition( ver2 );
			}
			
			edge.transform.localPosition = vec;
			edge.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, -90.0f );
		}
		else
		{
			Vector3 vec;
			Quaternion quat;
			if( ver1.x < ver2.x )
			{
				vec = getVertexPosition( ver1 );
				
				if( ver1.y < ver2.y)
				{
					quat = Quaternion.Euler( 0.0f, 0.0f, -45.0f );
				}
				else
				{
					quat = Quaternion.Euler( 0.0f, 0.0f, -135.0f );
				}
			}
			else
			{
				vec = getVertexPosition( ver2 );
				
				if( ver2.y < ver1.y)
				{
					quat = Quaternion.Euler( 0.0f, 0.0f, -45.0f );
				}
				else
				{
					quat = Quaternion.Euler( 0.0f, 0.0f, -135.0f );
				}
			}
			
			edge.transform.localPosition = vec;
			// Diagonals are √2 longer than a grid step; the width along x stays.
			edge.transform.localScale = new Vector3( edge.transform.localScale.x, edge.transform.localScale.y * 1.414f, edge.transform.localScale.z );
			edge.transform.localRotation = quat;
		}
	}
	
}
