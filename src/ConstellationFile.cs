/*
 * Holds an editable constellation as grid vertices and edges, plus ten integer attributes, and
 * turns it into a bounding box, a template array and a line-based text file. Each vertex and edge
 * gets an index from its own counter. Adding or removing vertices clears the cached bound, while
 * the template array, once built, is kept until ClearAll. Loading runs ClearAll first and then
 * moves each counter past the highest index read. ResetIndexCount may only run once both lists are
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One grid point; edges refer to it by index, and refVertex is the scene object the caller
/// attaches.
/// </summary>
public class ConstVertex2D
{
	public int x;
	public int y;
	public int index;
	public GameObject refVertex;
}

/// <summary>
/// Link between two vertices given by their indices, with refLine the scene object the caller
/// attaches.
/// </summary>
public class ConstEdge2D
{
	public int VertIdx1;
	public int VertIdx2;
	public int index;
	public GameObject refLine;
}

public class ConstBound2D
{
	/// <summary>
	/// Any coordinate below 100 replaces these start values, so one vertex at (3,4) gives min and
	/// max (3,4); with no vertices they stay 100 and -1.
	/// </summary>
	public int minx = 100;
	public int maxx = -1;
	public int miny = 100;
	public int maxy = -1;
}

public class ConstellationFile
{
	private const int CURRENT_VER = 1;
	
	private const string TAG_VERSION = "tagver";
	
	private const string TAG_VERTEX = "tagvtx";
	
	private const string TAG_EDGE = "tagedge";
	
	private const string TAG_ATTRIB = "tagattr";
	
	private const int NUM_OF_ATTRS = 10;

	private static string folderName;

	private int currVertexIndex;

	private int currEdgeIndex;

	private List<ConstVertex2D> m_constVertexList = new List<ConstVertex2D>();

	private List<ConstEdge2D> m_constEdgeList = new List<ConstEdge2D>();

	private ConstBound2D m_bound;

	/// <summary>
	/// Vertex indices laid out by column and row relative to the bound, with -1 where no vertex
	/// sits; null until getTemplateArray builds it.
	/// </summary>
	private int[,] m_templateMatrix;

	private int[] m_attributes = new int[NUM_OF_ATTRS];

	private ConstellationTemplateMatrix m_matrix = new ConstellationTemplateMatrix();
	
	// Constructor
	public ConstellationFile()
	{
		// init everything to zero
		for (int i = 0; i < NUM_OF_ATTRS; i++)
		{
			m_attributes[i] = 0;
		}
	} // ConstallationFile constructor
	
	// sets an attribute with a number between 0 and 9
	public void SetAttrib(int idx, int val)
	{
		if ((idx < NUM_OF_ATTRS) && (idx >= 0))
		{
			m_attributes[idx] = val;
		}
		else
		{
			Logger.Log("index err");
		}
	}

	// gets an attribute with a number between 0 and 9
	public int GetAttrib(int idx)
	{
		// An index outside 0 to 9 is logged and gives -1.
		int result = -1;
		if ((idx < NUM_OF_ATTRS) && (idx >= 0))
		{
			result = m_attributes[idx];
		}
		else
		{
			Logger.Log("index err");
		}
		return result;
	}

	// gets a rectangle boundary containing all the vertexes in the star
	public ConstBound2D getBound()
	{
		// Cached until the vertex list changes.
		if (m_bound == null)
		{
			m_bound = new ConstBound2D();
			// Each vertex can only lower a min or raise a max, so the loop ends with the tightest
			// box around all vertices.
			foreach (ConstVertex2D current in m_constVertexList)
			{
				if (current.x < m_bound.minx)
				{
					m_bound.minx = current.x;
				}
				if (current.x > m_bound.maxx)
				{
					m_bound.maxx = current.x;
				}
				if (current.y < m_bound.miny)
				{
					m_bound.miny = current.y;
				}
				if (current.y > m_bound.maxy)
				{
					m_bound.maxy = current.y;
				}
			}
		}
		return m_bound;
	}

	// gets the template matrix object
	public ConstellationTemplateMatrix getTemplateMatrix()
	{
		return m_matrix;
	}

	// builds and gets the 2D template array from the vertexes and edges
	public int[,] getTemplateArray()
	{
		// The array is built only once, and only when there is at least one vertex and one edge;
		// otherwise the cached array or null is returned.
		if ((m_templateMatrix == null) && (0 < m_constVertexList.Count) && (0 < m_constEdgeList.Count))
		{
			ConstBound2D bound2D = getBound();
			// The size is inclusive: vertices at (2,3) and (4,5) give width 3 and height 3.
			int width = bound2D.maxx - bound2D.minx + 1;
			int height = bound2D.maxy - bound2D.miny + 1;
			m_templateMatrix = new int[width, height];
			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					// Cells start at -1 so that 0 can mean the vertex with index 0.
					m_templateMatrix[i, j] = -1;
				}
			}
			
			foreach (ConstVertex2D current in m_constVertexList)
			{
				// Shifts to bound-relative cells, so in the example (4,5) lands at [2,2] and (2,3)
				// at [0,0].
				int col = current.x - bound2D.minx;
				int row = current.y - bound2D.miny;
				m_templateMatrix[col, row] = current.index;
				m_matrix.setVertex(col, row);
			}
			
			foreach (ConstEdge2D current2 in m_constEdgeList)
			{
				// Both endpoint indices must belong to listed vertices, since a null lookup here
				// would fail on .x.
				ConstVertex2D vertex1 = getVertexByIdx(current2.VertIdx1);
				ConstVertex2D vertex2 = getVertexByIdx(current2.VertIdx2);
				m_matrix.setEdge(vertex1.x - bound2D.minx, vertex1.y - bound2D.miny, vertex2.x - bound2D.minx, vertex2.y - bound2D.miny);
			}
		}
		return m_templateMatrix;
	}

	// remove a vertext from the list by with its index
	public bool removeVertexByIdx(int idx)
	{
		bool result = false;
		foreach (ConstVertex2D current in m_constVertexList)
		{
			if (current.index == idx)
			{
				// Breaking right after Remove leaves the foreach before the changed list is
				// enumerated again, which would otherwise throw.
				m_constVertexList.Remove(current);
				// The bound depends on the vertex set, so the next getBound recomputes it.
				m_bound = null;
				result = true;
				break;
			}
		}
		return result;
	}

	// remove an edge from the list with its index
	public bool removeEdgeByIndex(int idx)
	{
		bool result = false;
		foreach (ConstEdge2D current in m_constEdgeList)
		{
			if (current.index == idx)
			{
				m_constEdgeList.Remove(current);
				result = true;
				break;
			}
		}
		return result;
	}

	// add a vertex
	public int AddConstVertex(int x, int y, GameObject refObj)
	{
		ConstVertex2D constVertex2D = new ConstVertex2D();
		constVertex2D.x = x;
		constVertex2D.y = y;
		constVertex2D.refVertex = refObj;
		// Indices come from a counter, not from the list position, so they stay stable when
		// earlier vertices are removed.
		constVertex2D.index = currVertexIndex;
		currVertexIndex++;
		m_constVertexList.Add(constVertex2D);
		m_bound = null;
		return constVertex2D.index;
	}

	// add an edge
	public void AddEdges(int idx1, int idx2, GameObject refObj)
	{
		ConstEdge2D item = new ConstEdge2D
		{
			VertIdx1 = idx1,
			VertIdx2 = idx2,
			refLine = refObj,
			index = currEdgeIndex
		};
		currEdgeIndex++;
		m_constEdgeList.Add(item);
	}

	// reset the index counters to zero
	// clearing saved vertex and edges must be done
	public void ResetIndexCount()
	{
		// Leftover vertices or edges stop the reset.
		if (m_constVertexList.Count > 0 || m_constEdgeList.Count > 0)
		{
			Logger.Log("const list not empty yet");
			throw new UnityException("const list not empty yet");
		}
		currEdgeIndex = 0;
		currVertexIndex = 0;
	}

	// gets thelist of vertexes
	public List<ConstVertex2D> getConstVertexList()
	{
		return m_constVertexList;
	}

	// gets the lis of edges
	public List<ConstEdge2D> getConstEdgeList()
	{
		return m_constEdgeList;
	}

	// gets a vertex by its index
	public ConstVertex2D getVertexByIdx(int idx)
	{
		ConstVertex2D result = null;
		foreach (ConstVertex2D current in m_constVertexList)
		{
			if (current.index == idx)
			{
				result = current;
				break;
			}
		}
		return result;
	}

	// gets the index of a vertex with the given x and y
	public int indexOfVertex(int x, int y)
	{
		// -1 means no vertex occupies that cell; callers use it to decide whether to create one.
		int result = -1;
		foreach (ConstVertex2D current in m_constVertexList)
		{
			if ((current.x == x) && (current.y == y))
			{
				result = current.index;
				break;
			}
		}
		return result;
	}

	// gets the index of an edge by its vertexes's indexes
	public int indexOfEdge(int vertexIdx1, int vertexIdx2)
	{
		int result = -1;
		// Scans from the newest edge back and matches either endpoint order, so (1,2) and (2,1)
		// both find an edge stored as 1-2; gives -1 when none matches.
		for (int i = m_constEdgeList.Count - 1; i >= 0 ; i--)
		{
			ConstEdge2D constEdge2D = m_constEdgeList[i];
			if (((constEdge2D.VertIdx1 == vertexIdx1) && (constEdge2D.VertIdx2 == vertexIdx2)) || ((constEdge2D.VertIdx2 == vertexIdx1) && (constEdge2D.VertIdx1 == vertexIdx2)))
			{
				result = constEdge2D.index;
				break;
			}
		}
		return result;
	}

	// gets a list of edges related to a certain vertex
	public ArrayList getRelatedEdges(int vertexIdx)
	{
		// A new list is returned, so callers can remove the found edges from the edge list while
		// walking this one.
		ArrayList arrayList = new ArrayList();
		foreach (ConstEdge2D current in m_constEdgeList)
		{
			if ((current.VertIdx1 == vertexIdx) || (current.VertIdx2 == vertexIdx))
			{
				arrayList.Add(current);
			}
		}
		return arrayList;
	}

	// saves a file with the current data
	public bool SaveFile(string filename)
	{
		bool result = false;
		string path = Application.persistentDataPath + "/" + filename + ".star";
		Logger.Log(path + " is to be saved");
		StreamWriter streamWriter = null;
		streamWriter = File.CreateText(path);
		string value = string.Empty;
		// Each section is a tag line, then a count line, then that many lines; one vertex 0 at
		// (2,3) is written as tagvtx,2 then 1 then 0,2,3.
		value = value + TAG_VERSION + "," + CURRENT_VER.ToString() + "\r\n";
		value = value + TAG_VERTEX + "," + (m_constVertexList.Count + 1).ToString() + "\r\n";
		value = value + m_constVertexList.Count.ToString() + "\r\n";
		for (int i = 0; i < m_constVertexList.Count; i++)
		{
			value = value + m_constVertexList[i].index.ToString() + "," + m_constVertexList[i].x.ToString() + "," + m_constVertexList[i].y.ToString() + "\r\n";
		}
		value = value + TAG_EDGE + "," + (m_constEdgeList.Count + 1).ToString() + "\r\n";
		value = value + m_constEdgeList.Count.ToString() + "\r\n";
		for (int j = 0; j < m_constEdgeList.Count; j++)
		{
			value = value + m_constEdgeList[j].index.ToString() + "," + m_constEdgeList[j].VertIdx1.ToString() + "," + m_constEdgeList[j].VertIdx2.ToString() + "\r\n";
		}
		value = value + TAG_ATTRIB + "," + 11.ToString() + "\r\n";
		value = value + NUM_OF_ATTRS.ToString() + "\r\n";
		for (int k = 0; k < NUM_OF_ATTRS; k++)
		{
			value = value + m_attributes[k].ToString() + "\r\n";
		}
		// The whole text is built in memory and written in one call; File.CreateText replaces any
		// existing file with that name.
		streamWriter.Write(value);
		streamWriter.Flush();
		streamWriter.Close();
		result = true;
		Logger.Log(path + " saved successfully");
		return result;
	}

	// load a star from a named file
	public bool LoadFile(string filename)
	{
		bool result = false;
		string path = Application.persistentDataPath + "/" + filename + ".star";
		Logger.Log(path + " is to be loaded");
		// A missing file is logged and returns false without touching the current data.
		if (File.Exists(path))
		{
			using (FileStream instream = File.OpenRead(path))
			{
				result = LoadStream(instream);
			}
		}
		else
		{
			Logger.Log("file " + filename + " not found!");
		}
		return result;
	}

	// loads a star from a given opened stream
	public bool LoadStream(Stream instream)
	{
		bool result = false;
		bool hasError = false;
		// Existing data is dropped before reading, even when the stream turns out to be null.
		ClearAll();
		if (instream != null)
		{
			StreamReader streamReader = new StreamReader(instream);
			string text;
			while ((text = streamReader.ReadLine()) != null)
			{
				string[] array = text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
				if (array.Length > 0 && array[0] == TAG_VERSION)
				{
					Logger.Log("version " + array[1]);
				}
				else if (array.Length > 0 && array[0] == TAG_VERTEX)
				{
					// The count comes from the next line; a non-numeric line makes Convert.ToInt32
					// throw, and nothing here catches it.
					int vertexCount = Convert.ToInt32(streamReader.ReadLine());
					for (int i = 0; i < vertexCount; i++)
					{
						string[] fields = streamReader.ReadLine().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
						// A row without exactly three fields ends the section and marks the load
						// as failed.
						if (fields.Length == 3)
						{
							ConstVertex2D constVertex2D = new ConstVertex2D();
							constVertex2D.index = Convert.ToInt32(fields[0]);
							constVertex2D.x = Convert.ToInt32(fields[1]);
							constVertex2D.y = Convert.ToInt32(fields[2]);
							// Keeping the counter one past the largest loaded index gives vertices
							// added after loading unused indices; loaded indices 0, 4 and 2 leave
							// the counter at 5.
							if (constVertex2D.index >= currVertexIndex)
							{
								currVertexIndex = constVertex2D.index + 1;
							}
							m_constVertexList.Add(constVertex2D);
						}
						else
						{
							Logger.Log("Serialization Error!");
							hasError = true;
							break;
						}
					}
				}
				else if (array.Length > 0 && array[0] == TAG_EDGE)
				{
					// Edge and attribute sections are skipped once an earlier row has failed.
					if (!hasError)
					{
						int edgeCount = Convert.ToInt32(streamReader.ReadLine());
						for (int j = 0; j < edgeCount; j++)
						{
							string[] fields = streamReader.ReadLine().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
							if (fields.Length == 3)
							{
								ConstEdge2D constEdge2D = new ConstEdge2D();
								constEdge2D.index = Convert.ToInt32(fields[0]);
								constEdge2D.VertIdx1 = Convert.ToInt32(fields[1]);
								constEdge2D.VertIdx2 = Convert.ToInt32(fields[2]);
								if (constEdge2D.index >= currEdgeIndex)
								{
									currEdgeIndex = constEdge2D.index + 1;
								}
								m_constEdgeList.Add(constEdge2D);
							}
							else
							{
								Logger.Log("Serialization Error!");
								hasError = true;
								break;
							}
						}
					}
				}
				else if (array.Length > 0 && array[0] == TAG_ATTRIB)
				{
					if (!hasError)
					{
						int attribCount = Convert.ToInt32(streamReader.ReadLine());
						// More than ten attributes would overrun the array, so that section is
						// refused; with fewer, the rest keep their earlier values.
						if (attribCount <= NUM_OF_ATTRS)
						{
							for (int k = 0; k < attribCount; k++)
							{
								string attribText = streamReader.ReadLine();
								m_attributes[k] = Convert.ToInt32(attribText);
								Logger.Log("attrib " + k + " is " + attribText);
							}
						}
						else
						{
							Logger.Log("too many attribs, serialization error");
						}
					}
					else
					{
						Logger.Log("serialization error");
					}
				}
				else
				{
					// Any other line ends the read and fails the load, so sections must follow one
					// another with no stray lines.
					Logger.Log("Serialization Error! unknow section");
					hasError = true;
					break;
				}
			}
			streamReader.Close();
			if (!hasError)
			{
				result = true;
				Logger.Log("File loaded successfully");
			}
		}
		else
		{
			Logger.Log("File  doesn't exists");
		}
		return result;
	}

	// clears all data
	public void ClearAll()
	{
		// Resets the lists, counters, caches and template matrix object, but not the attributes.
		m_constVertexList.Clear();
		m_constEdgeList.Clear();
		currVertexIndex = 0;
		currEdgeIndex = 0;
		m_bound = null;
		m_templateMatrix = null;
		m_matrix.reset();
	}
}
