/*
 * Tracks the constellation drawn over the level board as vertex and edge sprites, recording each
 * one by grid coordinates in a ConstellationTemplateMatrix. Sprites are taken from the vertex and
 * edge pools, which hold hidden objects, before new prototypes are instantiated, and are hidden
 * and pooled again instead of destroyed. addVertex and addLineSegment place a sprite, tag it with
 * a VertexExtra or EdgeExtra holding its cells, register it in the matrix and append it to
 * m_vertexList or m_edgeList. The removal paths undo those three steps in reverse. A parallel
 * ConstEdge2D list keyed by piece vertex indices is kept in step with the edges.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;


/// <summary>
/// for constellation mode only
/// </summary>
public class IConstellationTracker : MonoBehaviour
{
	/// <summary>
	/// Prototype cloned by newEdge only when m_edgePool is empty; vertexProto plays the same role
	/// for newVertex.
	/// </summary>
	public GameObject lineProto;
	public GameObject vertexProto;
	
	/// <summary>
	/// Supplies the board objects and pieces; it must be set before OnHandleVertexRemoval or
	/// highlighting, while addLineSegment only updates the reference edge list when it is set.
	/// </summary>
	public LevelData m_data = null;
	
	protected ItemType m_currType;
	protected GameObject m_lastStar = null;
	protected int m_lastStarIdx;
	
	// for reference only, not ownding these game objects
	protected ArrayList m_starList = new ArrayList();	// only contains stars with vertices
	
	// gameobjects to be deleted
	protected List<GameObject> m_edgeList = new List<GameObject>();
	/// <summary>
	/// Live sprites, each carrying its grid coordinates; RemoveEdges returns all of them to the
	/// pools at once.
	/// </summary>
	protected List<GameObject> m_vertexList = new List<GameObject>();
	
	/// <summary>
	/// Hidden objects awaiting reuse, taken from index 0 so the oldest pooled object is reused
	/// first.
	/// </summary>
	protected ArrayList m_vertexPool = new ArrayList();
	protected ArrayList m_edgePool = new ArrayList();
	
	// to be deprecated
	protected List<ConstEdge2D> m_constEdgeRefList = new List<ConstEdge2D>();
	
	// constellation template matrix
	protected ConstellationTemplateMatrix m_matrix = new ConstellationTemplateMatrix();
	
	// Use this for initialization
	void Start ()
	{

	}
	
	public ConstellationTemplateMatrix getTemplateMatrix()
	{
		return m_matrix;
	}
	
	
	/// <summary>
	/// Reuses a pooled vertex by moving it, resetting its tint to white and showing it again,
	/// because deleteVertex only hid it. It does not register the vertex in m_vertexList or the
	/// matrix; addVertex does that.
	/// </summary>
	protected GameObject newVertex(Vector3 pos)
	{
		GameObject obj = null;
		
		if (m_vertexPool.Count > 0)
		{
			obj = (GameObject)m_vertexPool[0];
			m_vertexPool.RemoveAt(0);
			obj.transform.position = pos;
			obj.GetComponent<tk2dSprite>().color = Color.white;
			AlphaAnimator.showEx(obj);
		}
		else
		{
			obj = (GameObject)Instantiate(vertexProto, pos, Quaternion.identity);
		}
		
		return obj;
	}
	
	/// <summary>
	/// Stops the alpha animation, hides the vertex and pools it; the caller must also drop it from
	/// m_vertexList, as RemoveVertex and RemoveEdges do.
	/// </summary>
	protected void deleteVertex(GameObject vertex)
	{
		AlphaAnimator.getAnimatorComponent(vertex).stopAnimation();
		AlphaAnimator.hideEx(vertex);
		m_vertexPool.Add(vertex);		
	}
	
	
	/// <summary>
	/// Besides position and tint, rotation and scale are reset, since addLineSegment stretches
	/// vertical and diagonal edges and a reused object would otherwise keep the old stretch.
	/// </summary>
	protected GameObject newEdge(Vector3 pos, Quaternion rot)
	{
		GameObject obj = null;
		
		if (m_edgePool.Count > 0)
		{
			obj = (GameObject)m_edgePool[0];
			m_edgePool.RemoveAt(0);
			obj.transform.position = pos;
			obj.transform.rotation = rot;
			obj.GetComponent<tk2dSprite>().color = Color.white;
			obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			AlphaAnimator.showEx(obj);
		}
		else
		{
			obj = (GameObject)Instantiate(lineProto, pos, rot);
		}
		
		return obj;
	}
	
	protected void deleteEdge(GameObject edge)
	{
		AlphaAnimator.getAnimatorComponent(edge).stopAnimation();
		AlphaAnimator.hideEx(edge);
		m_edgePool.Add(edge);
	}
	
	
	// public interaces
	public List<ConstEdge2D> getRefEdgeList()
	{
		return m_constEdgeRefList;
	}
	
	public ArrayList getStars()
	{
		return m_starList;
	}
	
	// private functions
	protected void StarHighLight(int hitx, int hity)
	{
        // Bounces the star's board object to 1.2 scale over 0.5 seconds; StarUnHighlight tweens it
        // back to 1.0.
        iTween.ScaleTo(m_data.m_board[hitx, hity], iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5f,
		                                                      "easetype", iTween.EaseType.easeOutBounce));
	}
	
	protected void StarUnHighlight(int hitx, int hity)
	{
        iTween.ScaleTo(m_data.m_board[hitx, hity], iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f,
                                                              "easetype", iTween.EaseType.easeOutBounce));
	}
	
	/// <summary>
	/// Only the scale is restored: m_starList keeps its stars, while every edge, vertex and matrix
	/// entry is cleared through RemoveEdges.
	/// </summary>
	public void StarUnHighlightAll()
	{
        foreach (GameObject star in m_starList)
        {
            iTween.ScaleTo(star, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f,
                                                      "easetype", iTween.EaseType.easeOutBounce));
        }
		
		RemoveEdges();
	}
	
	public void FadeEdges()
	{
		// The delay grows with the vertex count; with 3 vertices every edge and vertex starts
		// fading after 1.8 seconds. The objects stay in the lists and are not pooled here.
		float delay = m_vertexList.Count * 0.6f;
		foreach (GameObject edge in m_edgeList)
		{
			AlphaAnimator.getAnimatorComponent(edge).fadeOut(delay);
		}
		
		foreach (GameObject vertex in m_vertexList)
		{
			AlphaAnimator.getAnimatorComponent(vertex).fadeOut(delay);
		}
	}
	
	/// <summary>
	/// Clears the matrix edge using the endpoints stored in EdgeExtra, then unlists and pools the
	/// sprite; it needs the EdgeExtra that AddEdgeExtraInfo attaches.
	/// </summary>
	protected void RemoveEdge(GameObject edge)
	{
		EdgeExtra edgeExtra = edge.GetComponent<EdgeExtra>();
		m_matrix.rmEdge(edgeExtra.x1, edgeExtra.y1, edgeExtra.x2, edgeExtra.y2);
		
		m_edgeList.Remove(edge);
		deleteEdge(edge);
	}  
	
	protected void RemoveVertex(GameObject vertex)
	{
		VertexExtra vertexExtra = vertex.GetComponent<VertexExtra>();
		m_matrix.rmVertex(vertexExtra.x, vertexExtra.y);
		
		m_vertexList.Remove(vertex);
		deleteVertex(vertex);
	}

	/// <summary>
	/// Each list is walked first and cleared afterwards, because removing items inside the foreach
	/// would invalidate the enumerator; the matrix reset then drops every vertex and edge together.
	/// </summary>
	protected void RemoveEdges()
	{
        foreach (GameObject edge in m_edgeList)
        {
			deleteEdge(edge);
        }
        m_edgeList.Clear();
		
		m_constEdgeRefList.Clear();
		
		foreach (GameObject vertex in m_vertexList)
		{
			deleteVertex(vertex);
		}
		m_vertexList.Clear();
		
		m_matrix.reset();
	}
	
	protected GameObject addVertex(int x, int y)
	{
		// The sprite sits at the board position of the cell, shifted 2 along z, the same offset
		// addLineSegment uses.
		Vector3 pos = LevelData.GetObjectPositionByIndexStatic(x, y);
        pos.z -= 2;
		
		GameObject vertex = newVertex(pos);
		AddVertexExtraInfo(vertex, x, y);
		m_vertexList.Add(vertex);
		
		return vertex;
	}
	
	/// <summary>
	/// A pooled object may still carry an EdgeExtra from earlier use, so it is reused and
	/// overwritten. Endpoints are stored in the given order, so either end may appear as x1,y1.
	/// </summary>
	protected void AddEdgeExtraInfo(GameObject edge, int x1, int y1, int x2, int y2)
	{
		EdgeExtra edgeExtra = edge.GetComponent<EdgeExtra>();
		
		if (null == edgeExtra)
		{
			edgeExtra = edge.AddComponent<EdgeExtra>();
		}
		
		edgeExtra.x1 = x1;
		edgeExtra.y1 = y1;
		edgeExtra.x2 = x2;
		edgeExtra.y2 = y2;
		
		m_matrix.setEdge(x1, y1, x2, y2);
	}
	
	protected void AddVertexExtraInfo(GameObject vertex, int x, int y)
	{
		VertexExtra vertexExtra = vertex.GetComponent<VertexExtra>();
		
		if (null == vertexExtra)
		{
			vertexExtra = vertex.AddComponent<VertexExtra>();
		}
		
		vertexExtra.x = x;
		vertexExtra.y = y;
		
		m_matrix.setVertex(x, y);
	}
    
	/// <summary>
	/// Picks a vertical, horizontal or diagonal sprite by comparing coordinates; equal endpoints
	/// fall into the vertical case. The sprite is anchored at the lower-y end for vertical edges
	/// and the lower-x end otherwise. Example: (1,1) to (2,2) anchors at (1,1) with -46.22 degrees,
	/// and (2,2) to (1,1) reaches the same anchor and angle through the else branch.
	/// </summary>
	protected GameObject addLineSegment(int x1, int y1, int x2, int y2)
	{
		GameObject edge = null;
		
        if (x1 == x2)
        {
			Vector3 startPos;
			if (y1 < y2)
				startPos = LevelData.GetObjectPositionByIndexStatic(x1, y1);
		    else
				startPos = LevelData.GetObjectPositionByIndexStatic(x2, y2);
			
			startPos.z -= 2;
			float yScale = 0.9583f;
			
			GameObject obj = newEdge(startPos, Quaternion.identity);
			obj.transform.localScale = new Vector3(1.0f, yScale, 1.0f);
			AddEdgeExtraInfo(obj, x1, y1, x2, y2);
            m_edgeList.Add(obj);
			edge = obj;
        }

        else if (y1 == y2)
        {
			Vector3 startPos;
			if (x1 < x2)
				startPos = LevelData.GetObjectPositionByIndexStatic(x1, y1);
		    else
				startPos = LevelData.GetObjectPositionByIndexStatic(x2, y2);
			startPos.z -= 2;

			GameObject obj = newEdge(startPos, Quaternion.Euler(0, 0, -90.0f));
			AddEdgeExtraInfo(obj, x1, y1, x2, y2);
            m_edgeList.Add(obj);
			edge = obj;
        }
		
        else
        {
            Vector3 pos;   
            Quaternion rotation;
            if (x1 < x2)
            {
                pos = LevelData.GetObjectPositionByIndexStatic(x1, y1);
                if (y1 < y2)
                {
                    rotation = Quaternion.Euler(0, 0, -46.22f);
                }
                else
                {
                    rotation = Quaternion.Euler(0, 0, -133.78f);
                }
            }
            else
            {
                pos = LevelData.GetObjectPositionByIndexStatic(x2, y2);
                if (y2 < y1)
                {
                    rotation = Quaternion.Euler(0, 0, -46.22f);
                }
                else
                {
                    rotation = Quaternion.Euler(0, 0, -133.78f);
                }
            }
            pos.z -= 2;
			
			GameObject obj = newEdge(pos, rotation);
			float scale = 1.4141666f;
			obj.transform.localScale = new Vector3(1.0f, scale, 1.0f);
			AddEdgeExtraInfo(obj, x1, y1, x2, y2);
            m_edgeList.Add(obj);
			edge = obj;
        }
		
		// to be deprecated
		if (m_data != null)
		{
			// Only pieces with non-negative vertex indices yield a reference edge.
			int vertIdx1 = m_data.m_pieces[x1, y1].vertexIndex;
			int vertIdx2 = m_data.m_pieces[x2, y2].vertexIndex;
			
			if (vertIdx1 >= 0 && vertIdx2 >= 0)
			{
    			var constEdge = new ConstEdge2D();
    			constEdge.VertIdx1 = vertIdx1;
    			constEdge.VertIdx2 = vertIdx2;
    			m_constEdgeRefList.Add(constEdge);				
			}
		}
		
		return edge;
	}
	
	
	// interface for consellation delete mode
	public bool OnHandleVertexRemoval(int x, int y)
	{
		// Acts only when the board object at the cell is in m_starList, and expects a vertex
		// sprite there; it then removes the star, its vertex and every edge ending on that cell,
		// and returns whether anything was removed.
		bool bValid = false;
		
	    if (m_starList.Contains(m_data.m_board[x, y]))
        {
			bValid = true;
			
			StarUnHighlight(x, y);	
			m_starList.Remove(m_data.m_board[x, y]);
			
			GameObject vertex = getVertexByPos(x, y);
			RemoveVertex(vertex);
			
			var relatedEdges = getRelatedEdgesByVertexPos(x, y);
			// getRelatedEdgesByVertexPos is evaluated lazily over m_edgeList, which RemoveEdge
			// modifies, so the matches are copied first; removing while enumerating the query
			// directly would throw InvalidOperationException.
			var edgesToRemove = new List<GameObject>();
			
			foreach (GameObject edge in relatedEdges)
			{
				edgesToRemove.Add(edge);
			}
			
			// to be deprecated
			foreach (GameObject edge in edgesToRemove)
			{
				EdgeExtra edgeExtra = edge.GetComponent<EdgeExtra>();
				int verIdx1 = m_data.m_pieces[edgeExtra.x1, edgeExtra.y1].vertexIndex;
				int verIdx2 = m_data.m_pieces[edgeExtra.x2, edgeExtra.y2].vertexIndex;
				RemoveFromRefEdgeList(verIdx1, verIdx2);
				
				RemoveEdge(edge);
			}
        }
	    else
	    {
	        Logger.Log("vertex not found at touch pos");
	    }
		
		return bValid;
	}
	
	// to be deprecated
	public void RemoveFromRefEdgeList(int verIdx1, int verIdx2)
	{
		// An edge matches in either direction, and only the first match is removed.
		var edge2D = m_constEdgeRefList.Where((ConstEdge2D edge) =>
		                                      edge.VertIdx1 == verIdx1 && edge.VertIdx2 == verIdx2 ||
											  edge.VertIdx1 == verIdx2 && edge.VertIdx2 == verIdx1).FirstOrDefault();
		m_constEdgeRefList.Remove(edge2D);
	}
	
	/// <summary>
	/// Returns null when no vertex sprite is registered at the cell.
	/// </summary>
	public GameObject getVertexByPos(int x, int y)
	{
		return m_vertexList.Where((GameObject v) => v.GetComponent<VertexExtra>().x == x &&
		                                                 v.GetComponent<VertexExtra>().y == y).FirstOrDefault();
	}
	
	/// <summary>
	/// The query is lazy and reads m_edgeList each time it is enumerated.
	/// </summary>
	public IEnumerable<GameObject> getRelatedEdgesByVertexPos(int x, int y)
	{
		return m_edgeList.Where((GameObject edge) =>
		                                    edge.GetComponent<EdgeExtra>().x1 == x && edge.GetComponent<EdgeExtra>().y1 == y ||
											edge.GetComponent<EdgeExtra>().x2 == x && edge.GetComponent<EdgeExtra>().y2 == y);
	}
	
	/// <summary>
	/// An edge counts in either direction, since endpoints keep the order they were added in.
	/// </summary>
	public bool checkEdgeExists(int x1, int y1, int x2, int y2)
	{
		var found = m_edgeList.Where((GameObject edge) =>
		                              edge.GetComponent<EdgeExtra>().x1 == x1 && edge.GetComponent<EdgeExtra>().y1 == y1 &&
		                              edge.GetComponent<EdgeExtra>().x2 == x2 && edge.GetComponent<EdgeExtra>().y2 == y2 ||
		                              edge.GetComponent<EdgeExtra>().x1 == x2 && edge.GetComponent<EdgeExtra>().y1 == y2 &&
		                              edge.GetComponent<EdgeExtra>().x2 == x1 && edge.GetComponent<EdgeExtra>().y2 == y1).FirstOrDefault();
		return found != null;
	}
	
	// these interfaces only handle clicking actions for stars, not including lines

    /// <summary>
    /// Call this before OnStarTouchMoved.
    /// </summary>
    public virtual bool OnStarTouchStart(int hitx, int hity)
	{
		return true;
	}

    /// <summary>
    /// If you are not touching a new star, it will return false
    /// Please check if it's needed NOT TO do the next part if return false.
    /// </summary>
	public virtual bool OnStarTouchMoved(int hitx, int hity)
	{
		return true;
	}
	
	/// <summary>
	/// Without removeEdges only the star list is emptied, and sprites and matrix entries stay in
	/// place.
	/// </summary>
	public void OnClearAll(bool removeEdges = false)
	{
        m_starList.Clear();
		
		if (removeEdges)
		    RemoveEdges();
	}
}
