/*
 * Draws a grid of line objects cloned from lineProto. At most nine columns give colCount + 1
 * vertical lines spaced perGridWidth apart. MAX_Y + 1 horizontal lines are spaced perGridHeight
 * apart, each rotated and stretched by colCount. OnToggleGrid shows or hides all of them together.
 */
using UnityEngine;

public class GridBuilder : MonoBehaviour {
	private GameObject[] rows;
	private GameObject[] cols;
	public GameObject lineProto;
	private const int COLS_LIMIT = 9; 
	private bool m_isGridOn = true; 
	// Use this for initialization
	void Start ()
	{
		int colCount = Mathf.Min(GameDefines.MAX_X, COLS_LIMIT); 
		// Fixed at ten entries, so a MAX_Y above 9 would overrun it.
		rows = new GameObject[10];
		cols = new GameObject[colCount+1];
		
		for(int i=0;i<=colCount;++i)
		{
							Vector3 vec = new Vector3(GameDefines.leftMargin+ i*GameDefines.perGridWidth, GameDefines.bottomMargin, -1);							
							cols[i] = Instantiate(lineProto,vec, Quaternion.identity) as GameObject;
							cols[i].transform.localScale = new Vector3(1,8.6247f,1); 
		}
		
		
		for(int i=0;i<=GameDefines.MAX_Y;++i)
		{
							Vector3 vec = new Vector3(GameDefines.leftMargin, GameDefines.bottomMargin+ i*GameDefines.perGridHeight, -1);
							
							rows[i] = Instantiate(lineProto,vec, Quaternion.Euler(0,0,-90)) as GameObject;
							rows[i].transform.localScale = new Vector3(1,colCount,1); 
		}
	}
	private void OnToggleGrid()
	{
		m_isGridOn = !m_isGridOn; 
		foreach(GameObject o in rows) 
		{
			o.active = m_isGridOn; 
		}
		foreach(GameObject o in cols) 
		{
			o.active =  m_isGridOn; 
		}
	}
	// Update is called once per frame
	void Update () 
	{

	}
}
