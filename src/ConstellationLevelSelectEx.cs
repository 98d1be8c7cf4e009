/*
 * Lists every level as a draggable item and previews the chosen one in a side panel. Clicking an
 * item calls OnPreviewLevelMsg, which moves the highlight and calls OnPreviewLevel; that loads the
 * level into the shared ConstellationLevelManager, redraws the thumbnail and shows its difficulty
 * and lock state. PlayLevel starts whatever level the manager last loaded, so a preview must come
 * before play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PreviewLabs;

/// <summary>
/// Stores the level index on each list item so the click handler can tell which level a clicked
/// GameObject stands for.
/// </summary>
public class LevelExtraInfo : MonoBehaviour {
	public int levelIdx;
}

public class ConstellationLevelSelectEx : MonoBehaviour {
	
	public UILabel LevelUnlockNumber;
	
	public GameObject LevelLockStatus;
	public UILabel totalStarsVal;
	public ConstellationLevelManager constLevelMgr;
	public GameObject[] difficultyStars;
	public UIDraggablePanel draggablePanel;
	public GameObject gridObj;
	
	public GameObject levelItemProto;
	public ConstellationThumbGenerator thumbGen;
	public UILabel levelName;
	
	private List<GameObject> m_menuItems = new List<GameObject>();
	
	public GameObject m_currSelItem;
	
	// Use this for initialization
	void Start () 
	{
		int totalItems = constLevelMgr.getTotalLevels();
		
		for( int i = 0; i < totalItems; ++i )
		{
			GameObject newLevelButton = NGUITools.AddChild( gridObj, levelItemProto);
			newLevelButton.GetComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
			GameObject labelObj = newLevelButton.transform.Find("Label").gameObject;
			labelObj.GetComponent<UILabel>().text = (i+1).ToString() + ". " +  constLevelMgr.getLevelNameByIdx(i);
			LevelExtraInfo extraInfo = newLevelButton.AddComponent<LevelExtraInfo>();
			extraInfo.levelIdx = i;
			int diff = constLevelMgr.getLevelDifficulty( i );
			Logger.Log("difficulty for level "+i.ToString() +" is " + diff.ToString());
			Transform starsTfm = newLevelButton.transform.Find("stars");
			GameObject[] stars = new GameObject[5];
			
			for( int j = 0; j < 5; ++j )
			{
				stars[j] = starsTfm.FindChild( "star" + (j+1).ToString() ).gameObject ;
			}
			
			// Keeps the first diff stars and hides the rest: difficulty 3 leaves star1 to star3
			// shown and hides star4 and star5.
			for( int j = 0; j < 5; ++j )
			{
				if( diff > 0 )
				{
					diff--;
				}
				else
				{
					stars[j].active = false;
				}
			}
			
			if( constLevelMgr.isLevelAvailable(i) )
			{
				GameObject lockObj = newLevelButton.transform.Find("lock").gameObject;
				lockObj.active = false;
			}
			
			// Hookup callback
			UIButtonMessage btnMsg = newLevelButton.GetComponent<UIButtonMessage>();
			btnMsg.functionName = "OnPreviewLevelMsg";
			btnMsg.target = gameObject;
			
			m_menuItems.Add( newLevelButton );
		}
		
		// Previews the first level so the side panel is filled before any click; m_currSelItem
		// stays null, so no item is highlighted yet.
		if( totalItems > 0 )
		{
			OnPreviewLevel(0);
			gridObj.GetComponent<UIGrid>().Reposition();
		}
		
		totalStarsVal.text = GameSettings.TotalStarGained.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnPreviewLevelMsg( GameObject obj )
	{
		// Plays the previous item's tween backwards and the new one's forwards, so only one item
		// looks selected at a time.
		if( null != m_currSelItem )
		{
			m_currSelItem.GetComponent<UITweener>().Play(false);
		}
		
		obj.GetComponent<UITweener>().Play(true);
			
		m_currSelItem = obj;
		
		LevelExtraInfo info = obj.GetComponent<LevelExtraInfo>();
		
		OnPreviewLevel( info.levelIdx );
	}
	
	public void OnPreviewLevel( int idx )
	{
		int currLoadedLevelIdx = constLevelMgr.getCurrentLoadedLevelIdx();
		// Reselecting the level already loaded does nothing, so it is not reloaded and its
		// thumbnail is not rebuilt. The manager's index starts at -1, so the first preview always
		// loads.
		if( idx != currLoadedLevelIdx )
		{
			Logger.Log( "loading level " + idx.ToString() );
			constLevelMgr.loadLevelByIndex(idx);
			
			thumbGen.GenerateThumbnail( constLevelMgr.getVertexList(), constLevelMgr.getEdgeList(), constLevelMgr.getLevelBound() );
			int diff = constLevelMgr.getLevelDifficulty( idx );
			// The panel's stars are reused between previews, so each one is set on or off
			// explicitly rather than only hidden.
			for( int i = 0; i < difficultyStars.Length; ++i )
			{
				if( diff > 0 )
				{
					diff--;
					difficultyStars[i].active = true;
				}
				else
				{
					difficultyStars[i].active = false;
				}
			}
			
			if( constLevelMgr.isLevelAvailable( idx ) )
			{
				LevelLockStatus.SetActiveRecursively( false );
			}
			else
			{
				// Shows the star total needed to unlock; index 12 has difficulty 2 and so needs 7
				// stars.
				LevelUnlockNumber.text = constLevelMgr.getLevelStarsThreshold(idx).ToString();
				LevelLockStatus.SetActiveRecursively( true );
			}
		}
	}
	
	public void PlayLevel()
	{
		int loadedLevel = constLevelMgr.getCurrentLoadedLevelIdx();
		// A negative index means no level has loaded yet. Availability is checked again so that a
		// previewed but locked level cannot start.
		if( loadedLevel >= 0 )
		{
			if( constLevelMgr.isLevelAvailable( loadedLevel ) )
			{
				// The chosen index is stored under the same "ConstellationLevel" key that the grid
				// level buttons use.
				PreviewLabs.PlayerPrefs.SetInt("ConstellationLevel", loadedLevel );
				StartCoroutine( ChangeLevelWithDelay("loading", 0.5f) );
			}
			else
			{
				Logger.Log("Level Not available");
			}
		}
		else
		{
			Logger.Log("No Level Selected");
		}
	}
	
	IEnumerator ChangeLevelWithDelay( string level, float delay)
	{
		yield return new WaitForSeconds(delay);	
		Application.LoadLevel( level );
	}
}
