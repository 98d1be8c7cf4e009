/*
 * Builds, at Start, a fixed grid of rows by cols level buttons under GUIPanel, spaced evenly
 * between the two corner points. Slots fill in row-major order, so the first getTotalLevels()
 * slots are bound to level indices 0, 1, 2 and so on. Those slots send OnChangeLevel to
 * themselves, hide their lock and show the level name; later slots show only their number.
 */
using UnityEngine;
using PreviewLabs;

public class ConstellationLevelSelect : MonoBehaviour {
	
	public ConstellationLevelManager m_constLevelMgr;
	
	public GameObject GUIPanel;
	public GameObject levelButtonProto;
	
	public int rows;
	public int cols;
	
	public Vector3 TopLeftBound;
	public Vector3 BottomRightBound;
	// Use this for initialization
	void Start () {
		int totalItems = m_constLevelMgr.getTotalLevels();
		int currIdx = 0;
		
		// The spans are divided by cols-1 and rows-1 so the outer buttons sit on the bounds: x
		// from -300 to 300 with 4 columns gives a gap of 200, placing columns at -300, -100, 100
		// and 300. Rows step downward from TopLeftBound.y.
		float widthGap = (BottomRightBound.x - TopLeftBound.x)/(cols-1);
		float heightGap = (TopLeftBound.y - BottomRightBound.y)/(rows-1);
		
		for( int i = 0; i < rows; ++i )
		{
			for( int j = 0; j < cols; ++j )
			{
				GameObject newLevelButton = NGUITools.AddChild( GUIPanel, levelButtonProto);
				newLevelButton.AddComponent<ButtonNavigater>();
				ButtonNavigater btnNav = newLevelButton.GetComponent<ButtonNavigater>();
				btnNav.LevelName = "loading";
				
				// Calculate position based on prototype
				newLevelButton.transform.localPosition = new Vector3( TopLeftBound.x + j*widthGap, TopLeftBound.y - i*heightGap, 0.0f);
				GameObject labelObj = newLevelButton.transform.Find("Label").gameObject;
				
				if( currIdx < totalItems )
				{
					btnNav.PrefParamInt = "ConstellationLevel";
					btnNav.PrefParamIntVal = currIdx;
					Logger.Log( btnNav.PrefParamStrVal + " is bind to button "+j.ToString() +"," + i.ToString());
					UIButtonMessage btnMsg = newLevelButton.GetComponent<UIButtonMessage>();
					btnMsg.target = newLevelButton;
					btnMsg.functionName = "OnChangeLevel";
					GameObject lockObj = newLevelButton.transform.Find("Lock").gameObject;
					lockObj.active = false;
					labelObj.GetComponent<UILabel>().text = (j + i * cols + 1).ToString();
					GameObject desObj = newLevelButton.transform.Find("Description").gameObject;
					desObj.GetComponent<UILabel>().text = m_constLevelMgr.getLevelNameByIdx(currIdx);
					currIdx++;
				}
				else
				{
					labelObj.GetComponent<UILabel>().text = (j + i * cols + 1).ToString();
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
