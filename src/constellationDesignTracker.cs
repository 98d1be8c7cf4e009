/*
 * Turns grid hits from the designer into constellation data and scene objects. ConstellationFile
 * keeps the vertices and edges, and the inherited addVertex and addLineSegment calls create the
 * GameObjects stored on them. A touch start picks or creates the anchor vertex in m_lastStarIdx.
 * Each move then links the touched cell to that anchor before making it the new anchor. Removal
 * and loading keep the scene objects and the file data in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConstellationDesignTracker : ConstellationTracker
{
	private ConstellationFile m_constFile = new ConstellationFile();

	private void Start()
	{
	}

	private void Update()
	{
	}

	public ConstBound2D getBound()
	{
		return this.m_constFile.getBound();
	}

	public List<ConstVertex2D> getConstVertexList()
	{
		return this.m_constFile.getConstVertexList();
	}

	public List<ConstEdge2D> getConstEdgeList()
	{
		return this.m_constFile.getConstEdgeList();
	}

	public bool OnStarTouchDesignStart(int hitx, int hity)
	{
		Logger.Log("Start " + hitx + "," + hity);
		bool result = false;
		int vertexIdx = this.m_constFile.indexOfVertex(hitx, hity);
		// An empty cell gets a new vertex; an occupied one just becomes the anchor, so starting on
		// an existing star adds nothing. Returns false in every case.
		if (vertexIdx == -1)
		{
			Logger.Log("another new vertex");
			GameObject refVertex = this.addVertex(hitx, hity);
			this.m_lastStarIdx = this.m_constFile.AddConstVertex(hitx, hity, refVertex);
		}
		else
		{
			this.m_lastStarIdx = vertexIdx;
		}
		return result;
	}

	public bool OnStarTouchDesignMoved(int hitx, int hity)
	{
		bool result = false;
		int vertexIdx = this.m_constFile.indexOfVertex(hitx, hity);
		if (vertexIdx == -1)
		{
			GameObject refVertex = this.addVertex(hitx, hity);
			int newIdx = this.m_constFile.AddConstVertex(hitx, hity, refVertex);
			ConstVertex2D lastVertex = this.m_constFile.getVertexByIdx(this.m_lastStarIdx);
			if (lastVertex != null)
			{
				// Edges join only neighbouring cells, diagonals included: anchor (3,4) and hit
				// (4,5) are linked, but hit (5,4) is not.
				if (Math.Abs(hitx - lastVertex.x) <= 1 && Math.Abs(hity - lastVertex.y) <= 1)
				{
					GameObject refLine = this.addLineSegment(hitx, hity, lastVertex.x, lastVertex.y);
					this.m_constFile.AddEdges(newIdx, this.m_lastStarIdx, refLine);
				}
				else
				{
					Logger.Log("Not neighbour, skip edge insertion");
				}
			}
			else
			{
				Logger.Log("ERR!!  no last vertex found");
			}
			// The new vertex becomes the anchor whether or not an edge was made, so a jump past a
			// gap starts a fresh line.
			this.m_lastStarIdx = newIdx;
		}
		else if (vertexIdx != this.m_lastStarIdx)
		{
			// Revisiting a star adds an edge only if the pair is not yet linked in either order;
			// moving within the anchor's own cell changes nothing.
			int edgeIdx = this.m_constFile.indexOfEdge(vertexIdx, this.m_lastStarIdx);
			if (edgeIdx == -1)
			{
				ConstVertex2D lastVertex2 = this.m_constFile.getVertexByIdx(this.m_lastStarIdx);
				if (lastVertex2 != null)
				{
					if (Math.Abs(hitx - lastVertex2.x) <= 1 && Math.Abs(hity - lastVertex2.y) <= 1)
					{
						GameObject refLine2 = this.addLineSegment(hitx, hity, lastVertex2.x, lastVertex2.y);
						this.m_constFile.AddEdges(vertexIdx, this.m_lastStarIdx, refLine2);
					}
					else
					{
						Logger.Log("Not neighbour, skip edge insertion");
					}
				}
				else
				{
					Logger.Log("ERR!!");
				}
				this.m_lastStarIdx = vertexIdx;
			}
			else
			{
				this.m_lastStarIdx = vertexIdx;
			}
		}
		return result;
	}

	public void removeVertexAndEdges(int hitx, int hity)
	{
		int vertexIdx = this.m_constFile.indexOfVertex(hitx, hity);
		if (vertexIdx != -1)
		{
			ConstVertex2D vertex = this.m_constFile.getVertexByIdx(vertexIdx);
			// Related edges are gathered before the vertex goes away, and the separate list lets
			// the removal loop below change the edge list while walking it.
			ArrayList relatedEdges = this.m_constFile.getRelatedEdges(vertexIdx);
			this.RemoveVertex(vertex.refVertex);
			Logger.Log("vertex " + vertex.index + "," + vertex.x + "," + vertex.y + " is deleted");
			foreach (ConstEdge2D constEdge2D in relatedEdges)
			{
				this.RemoveEdge(constEdge2D.refLine);
				Logger.Log("edge " + constEdge2D.index + "," + constEdge2D.VertIdx1 + "," + constEdge2D.VertIdx2 + " is deleted");
			}
			this.m_constFile.removeVertexByIdx(vertexIdx);
			foreach (ConstEdge2D constEdge2D2 in relatedEdges)
			{
				this.m_constFile.removeEdgeByIndex(constEdge2D2.index);
			}
		}
	}

	public void OnRemoveAllVertexAndEdges()
	{
		List<ConstVertex2D> constVertexList = this.m_constFile.getConstVertexList();
		// The list is copied because removeVertexAndEdges removes entries from the list being
		// walked.
		List<ConstVertex2D> clonelist = new List<ConstVertex2D>();
		constVertexList.ForEach(delegate(ConstVertex2D vert)
		{
			clonelist.Add(vert);
		});
		foreach (ConstVertex2D constVertex2D in clonelist)
		{
			this.removeVertexAndEdges(constVertex2D.x, constVertex2D.y);
		}
		// ResetIndexCount throws unless the vertex and edge lists are already empty, so it has to
		// follow the removal loop.
		this.m_constFile.ResetIndexCount();
		this.m_constFile.ClearAll();
	}

	public void OnSaveFile(string filename)
	{
		this.m_constFile.SaveFile(filename);
	}

	public void OnLoadFile(string filename)
	{
		// LoadStream clears the data without touching scene objects, so the old objects are
		// removed first through the normal path.
		this.OnRemoveAllVertexAndEdges();
		this.m_constFile.LoadFile(filename);
		List<ConstVertex2D> constVertexList = this.m_constFile.getConstVertexList();
		foreach (ConstVertex2D constVertex2D in constVertexList)
		{
			GameObject vertexObject = this.addVertex(constVertex2D.x, constVertex2D.y);
			constVertex2D.refVertex = vertexObject;
		}
		List<ConstEdge2D> constEdgeList = this.m_constFile.getConstEdgeList();
		foreach (ConstEdge2D constEdge2D in constEdgeList)
		{
			// Every edge's vertex indices must exist among the loaded vertices, or the lookup
			// yields null and the next line throws.
			ConstVertex2D vertex1 = this.m_constFile.getVertexByIdx(constEdge2D.VertIdx1);
			ConstVertex2D vertex2 = this.m_constFile.getVertexByIdx(constEdge2D.VertIdx2);
			GameObject lineObject = this.addLineSegment(vertex1.x, vertex1.y, vertex2.x, vertex2.y);
			constEdge2D.refLine = lineObject;
		}
	}
}
