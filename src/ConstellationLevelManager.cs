using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PreviewLabs;

/// <summary>
/// Holds the built-in levels followed by the player's ".star" files; a combined index below
/// m_levels.Length is built-in, anything above is a user file at idx minus that length.
/// </summary>
public class ConstellationLevelManager : MonoBehaviour {

	private const bool ENABLE_USERLEVELS = true;

	public TextAsset[] m_levels;
	
	private ArrayList m_userLevelFiles = new ArrayList();
	private bool m_userLevelLoaded = false;
	private int m_currLoadedLevelIdx = -1;
	private ConstellationFile m_constFile = new ConstellationFile();
	
	// Use this for initialization
	void  Awake () {
		Logger.Log("awake called");
		m_userLevelFiles.Clear();
		// Only ".star" files directly under persistentDataPath are listed; the order is whatever
		// GetFiles returns, and that order fixes each user level's index.
		var files = System.IO.Directory.GetFiles(Application.persistentDataPath, "*.star");
        foreach (var s in files)
        {
            // Splits on "/" and on the platform's own separator, so only the file name is kept.
            var strings = s.Split(new string[] { "/", System.IO.Path.DirectorySeparatorChar.ToString() }, StringSplitOptions.RemoveEmptyEntries);
            string filename = strings[strings.Length - 1];
			// Drops the five characters of ".star", e.g. "orion.star" becomes "orion".
			filename = filename.Substring(0, filename.Length - 5);
			m_userLevelFiles.Add(filename);
        }
		
		m_userLevelLoaded = true;
	}

	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Difficulty bands by combined index: 0-9 give 1, 10-16 give 2, 17-22 give 3, 23-26 give 4, 27
	/// and up give 5. User levels fall into bands by their position after the built-ins.
	/// </summary>
	public int getLevelDifficulty( int idx )
	{
		int ret = 0;
		if( idx < 10 )
		{
			ret = 1;
		}
		else if( idx < 17 )
		{
			ret = 2;
		}
		else if( idx < 23 )
		{
			ret = 3;
		}
		else if( idx < 27 )
		{
			ret = 4;
		}
		else
		{
			ret = 5;
		}
		return ret;
	}
	
	/// <summary>
	/// A level is playable once the saved star total reaches the threshold for its difficulty band.
	/// </summary>
	public bool isLevelAvailable( int idx )
	{
		bool ret = false;
		float totalStars = GameSettings.TotalStarGained;
		if( getLevelStarsThreshold(idx) <= totalStars )
		{
			ret = true;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Stars needed per difficulty: 1 needs 0, 2 needs 7, 3 needs 17, 4 needs 29, 5 needs 40.
	/// </summary>
	public int getLevelStarsThreshold( int idx )
	{
		int ret = 0;
		int difficulty = getLevelDifficulty(idx);
		if( difficulty < 2 )
		{
			ret = 0;
		}
		else
		{
			if( difficulty < 3 )
			{
				ret = 7;
			}
			else
			{
				if( difficulty < 4 )
				{
					ret = 17;
				}
				else
				{
					if( difficulty < 5)
					{
						ret = 29;
					}
					else
					{
						ret = 40;
					}
				}
			}
		}
		
		return ret;
	}
	
	public void setLevelAttrib( int idx, int val )
	{
		m_constFile.SetAttrib(idx, val);
	}
	
	public int getLevelAttrib( int idx )
	{
		return m_constFile.GetAttrib(idx);
	}
	
	// Get the currently loaded level index
	public int getCurrentLoadedLevelIdx()
	{
		return m_currLoadedLevelIdx;
	}

	// Get total number of star map levels
	public int getTotalLevels() 
	{
		// Before Awake has listed user files, the user count is -1, so this total comes out one
		// less than the built-in count.
		return getTotalSystemLevels() + getTotalUserLevels();
	}
	
	// Get total number of system level
	private int getTotalSystemLevels()
	{
		return m_levels.Length;
	}
	
	// Get total number of user level
	private int getTotalUserLevels()
	{
		// -1 marks "not listed yet", as distinct from zero user files.
		int retVal = -1;
		if( m_userLevelLoaded )
		{
			retVal = m_userLevelFiles.Count;
		}
		
		return retVal;
	}

	// Get level name by index
	public string getLevelNameByIdx( int idx )
	{
		string retVal = null;
		if( idx < m_levels.Length )
		{
			// System level
			retVal = getSystemLevelNameByIdx(idx);
		}
		else
		{
			retVal = getUserLevelNameByIdx(idx - m_levels.Length);
		}
		return retVal;
	}

	// Get system level name by index
	private string getSystemLevelNameByIdx( int idx )
	{
		return m_levels[idx].name;
	}
	
	// Get user level name by index
	private string getUserLevelNameByIdx( int idx )
	{
		string retVal = null;
		if( m_userLevelLoaded && idx < m_userLevelFiles.Count )
		{
			retVal = (string)m_userLevelFiles[idx];
		}
		return retVal;
	}

	
	// Get the current loaded level vertex list
	public List<ConstVertex2D> getVertexList()
	{
		return m_constFile.getConstVertexList();
	}
	
	// Get the current loaded level edge list
	public List<ConstEdge2D> getEdgeList()
	{
		return m_constFile.getConstEdgeList();
	}
	
	// Load the level data to be accessed at the moment
	public bool loadLevelByIndex( int idx )
	{
		// m_currLoadedLevelIdx keeps its old value when the load reports false, so callers
		// comparing against it still see the previous level.
		bool loadRes = false;
		if( idx < m_levels.Length )
		{
			if( loadSystemLevelByIndex(idx) )
			{
				m_currLoadedLevelIdx = idx;
				loadRes = true;
			}
		}
		else
		{
			if( loadUserLevelByIndex(idx - m_levels.Length) )
			{
				m_currLoadedLevelIdx = idx;
				loadRes = true;
			}
		}
		
		return loadRes;
	}

	// Load the system level data to be accessed at the moment
	private bool loadSystemLevelByIndex( int idx )
	{
		Logger.Log("ready to load user level "+idx.ToString() );
		bool retVal = false;
		if( idx < m_levels.Length )
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream( m_levels[idx].bytes );
			retVal = m_constFile.LoadStream( stream );
			// The result of LoadStream is overwritten, so this reports true for any index in
			// range.
			retVal = true;
		}
		return retVal;
	}
	
	// Load the user level data to be accessed at the moment
	private bool loadUserLevelByIndex( int idx )
	{
		Logger.Log("ready to load user level "+idx.ToString() );
		bool retVal = false;
		if( m_userLevelLoaded && idx < m_userLevelFiles.Count )
		{
			retVal = m_constFile.LoadFile((string)m_userLevelFiles[idx]);
		}
		
		return retVal;
	}
	
	// Get the loaded level bound
	public ConstBound2D getLevelBound()
	{
		return m_constFile.getBound();
	}
	
	public int[,] getLevelTemplate()
	{
		return m_constFile.getTemplateArray();
	}
	
	// Compare template matrix with current loaded level
	public bool compareTemplateMatrix(ConstellationTemplateMatrix matrix )
	{
		return matrix.compare( m_constFile.getTemplateMatrix() );
	}
	
	/// <summary>
	/// Edges match regardless of direction. Equal counts plus every drawn edge being found means
	/// the sets match, provided neither list repeats an edge.
	/// </summary>
	public bool compareTemplate(List<ConstEdge2D> edgeList)
	{
		bool ret = true;
		
		List<ConstEdge2D> levelEdges = m_constFile.getConstEdgeList();
		if( levelEdges.Count == edgeList.Count )
		{
			foreach( ConstEdge2D edge1 in edgeList )
			{
				bool foundEdge = false;
				foreach( ConstEdge2D edge2 in levelEdges)
				{
					if( ( edge1.VertIdx1 == edge2.VertIdx1 && edge1.VertIdx2 == edge2.VertIdx2 ) ||
						( edge1.VertIdx1 == edge2.VertIdx2 && edge1.VertIdx2 == edge2.VertIdx1 ) )
					{
						foundEdge = true;
						break;
					}
				}
				if( !foundEdge )
				{
					ret = false;
					break;
				}
			}
		}
		else
		{
			ret = false;
		}
		
		return ret;
	}
}
