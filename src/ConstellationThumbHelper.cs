/*
 * Draws a thumbnail of the design tracker's current vertices, edges and bound through the shared
 * generator.
 */
using UnityEngine;

public class ConstellationThumbHelper : MonoBehaviour {
	
	public ConstellationDesignTracker m_tracker;
	public ConstellationThumbGenerator m_thumbGenerator;
	
	public void doGenerateThumbnail()
	{
		m_thumbGenerator.GenerateThumbnail( m_tracker.getConstVertexList(), m_tracker.getConstEdgeList(), m_tracker.getBound());
	}

}
