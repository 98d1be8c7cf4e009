/*
 * Holds the grid of star, stone, cloud and special-item objects for one level, along with the
 * rules that fill it, query it and compact it. createLevel first pools or destroys the previous
 * board. It then scatters stones, special items and clouds into random empty cells and fills every
 * remaining cell with a normal star, reusing pooled objects of the same type before instantiating
 * new ones. During play, getConnectedPiecesNormal or getConnectedPiecesGoldenStar choose pieces,
 * hidePieces hides them and lowers the per-type counts, and calculatePiecesFalling slides visible
 * pieces into hidden cells within stone- and cloud-bounded segments, then optionally refills.
 * m_board and m_pieces are parallel grids kept in step, with each piece's x and y matching its
 * cell, and a disabled renderer marks a cell as empty for the falling and refill code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelData : MonoBehaviour
{
	/// <summary>
	/// Sentinel meaning no constraint was computed; calculatePiecesFallingInternal narrows its scan
	/// only when an entry holds a value other than this.
	/// </summary>
	private const int INIT_CONSTRAINT_POS = 99;
	public GameObject[] prototypes;
	public GameObject stonePrototype;
	public GameObject specialItemPrototype;
	public GameObject cloudPrototype;
	
	/// <summary>
	/// Indexed [x, y]; y = 0 is the bottom row, since getObjectPositionByIndex places larger y
	/// higher.
	/// </summary>
	public GameObject[,] m_board = new GameObject[GameDefines.MAX_X,GameDefines.MAX_Y];
	/// <summary>
	/// The piece component of the object in the same m_board cell; swap2piece and the create and
	/// refill paths update both grids together.
	/// </summary>
	public piece[,] m_pieces = new piece[GameDefines.MAX_X,GameDefines.MAX_Y];
	/// <summary>
	/// Number of normal stars placed by the last createLevel; erasing and refilling leave it
	/// unchanged.
	/// </summary>
	private int normalCount = 0;
	LevelConfig m_config;
	/// <summary>
	/// Set by setNeedHandleGap and consumed once by fillGapsInBottom.
	/// </summary>
	private bool needHandleGaps = false;
	
	/// <summary>
	/// Per-column cloud bound used by calculatePiecesFallingInternal, filled by
	/// calculateBoardConstraints for up and down.
	/// </summary>
	private int[] boardConstraintPosX = new int[GameDefines.MAX_X];
	/// <summary>
	/// Per-row counterpart of boardConstraintPosX, filled for left and right.
	/// </summary>
	private int[] boardConstraintPosY = new int[GameDefines.MAX_Y];
	public Color[] m_protoColors;
	
	/// <summary>
	/// Live count per ItemType: creation adds, hiding subtracts, and checkNormalNoMatchCondition
	/// reads it.
	/// </summary>
	private Hashtable m_statCount = new Hashtable();
	/// <summary>
	/// Normal-star objects kept from the previous board so getNormalObject can reuse them; whatever
	/// is still here after filling is destroyed.
	/// </summary>
	private List<GameObject> m_normalObjPool = new List<GameObject>();
	/// <summary>
	/// Loaded by refillPieces using the same random prototype index that becomes the piece's
	/// ItemType.
	/// </summary>
	public string[] m_protoAnimNames = { "BlueStarSpriteAnimation", "GreenStarSpriteAnimation", "StarSpriteAnimation", "OrangeStarSpriteAnimation", "PinkStarSpriteAnimation" };

	private void clearStat()
	{
		m_statCount.Clear();
	}
	/// <summary>
	/// A missing key starts at deltacnt, so the first call for a type just stores it.
	/// </summary>
	public void addTypeCount(ItemType type, int deltacnt)
	{
		if (m_statCount.ContainsKey(type)) {
			m_statCount[type] = ((int)(m_statCount[type])) + deltacnt;
		} else {
			m_statCount[type] = deltacnt;
		}
	}
	/// <summary>
	/// Ignores the call when the type is absent or its count is below deltacnt, so counts never go
	/// negative; a count of 0 stays 0 after subtracting 1.
	/// </summary>
	private void subtractTypeCount(ItemType type, int deltacnt)
	{
		Logger.Log("type " + type.ToString() + " sub by" + deltacnt.ToString());
		if (m_statCount.ContainsKey(type) && ((int)(m_statCount[type])) >= deltacnt) {
			m_statCount[type] = ((int)(m_statCount[type])) - deltacnt;
		}
	}
	
	/// <summary>
	/// Types never added read as 0.
	/// </summary>
	public int checkTypeCount(ItemType type)
	{
		if (m_statCount.ContainsKey(type)) {
			return (int)m_statCount[type];
		}
		return 0;
	}
	
	// return true when no color of stars has more than one left
	public bool checkNormalNoMatchCondition()
	{
		bool hasEnough = false;
		// Only ItemType values 0 to 4 are checked; counts 1, 0, 1, 0, 1 give true, while any one
		// of them at 2 gives false.
		for (int i = 0; i < 5; i++) {
			ItemType colorType = (ItemType)i;
			if (checkTypeCount(colorType) > 1) {
				hasEnough = true;
				break;
			}
		}
		
		return !hasEnough;
	}
	
	/// <summary>
	/// Fades every board object, including stones, clouds and specials, over 0.5 seconds; every
	/// cell must hold an object, since each is passed to AlphaAnimator.
	/// </summary>
	public void DimAllStars(bool isDim)
	{
		foreach (GameObject obj in m_board) {
			
			if (isDim) {
				AlphaAnimator.getAnimatorComponent(obj).fadeOut(0.5f);
			} else {
				AlphaAnimator.getAnimatorComponent(obj).fadeIn(0.5f);
			}
		}
	}
	
	void Start ()
	{
		// Starts every constraint at the sentinel, so the constraint arrays read as unconstrained
		// until calculateBoardConstraints runs.
		resetBoardConstraintPos();
	}
	
	private void resetBoardConstraintPos()
	{
		for (int i = 0; i < boardConstraintPosX.Length; i++) {
			boardConstraintPosX[i] = INIT_CONSTRAINT_POS;
		}
		for (int i = 0; i < boardConstraintPosY.Length; i++) {
			boardConstraintPosY[i] = INIT_CONSTRAINT_POS;
		}
	}
	
	/// <summary>
	/// Takes effect only when the level config enables gap handling; m_config must already be set
	/// by createLevel.
	/// </summary>
	public void setNeedHandleGap()
	{
		if (m_config.bHandleGaps) {
			needHandleGaps = true;
		}
	}
	
	public int getNormalCount()
	{
		return normalCount;
	}
	
	/// <summary>
	/// The order matters. Specials are placed before normal stars because the fill methods only
	/// take cells that are still null. The pool is emptied only after filling, so matching objects
	/// can be reused first.
	/// </summary>
	public void createLevel(LevelConfig cfg)
	{
		m_config = cfg;
		resetBoardConstraintPos();
		clearStat();
		// delete all existed piece and objects
		for (int j = 0; j < GameDefines.MAX_Y; j++) {
			for (int i = 0; i < GameDefines.MAX_X; i++) {
				if (null != m_board[i, j]) {
					// Pieces whose orgType is 0 to 5 are pooled with renderer and active state
					// restored; anything else is destroyed together with its piece component.
					if ((int)m_pieces[i, j].orgType >= 0 && (int)m_pieces[i, j].orgType <= 5) {
						m_normalObjPool.Add(m_board[i, j]);
						m_board[i, j].renderer.enabled = true;
						m_board[i, j].active = true;
						m_board[i, j] = null;
						m_pieces[i, j] = null;
					} else {
						Destroy(m_board[i, j]);
						m_board[i, j] = null;
						
						if (null != m_pieces[i, j]) {
							Destroy(m_pieces[i, j]);
							m_pieces[i, j] = null;
						}
					}
				}
			}
		}
		
		// create stone objects
		if (cfg.bGenStones) {
			// Random.Range with int arguments excludes the upper bound, so this yields 1 to
			// maxNumOfStones - 1 stones.
			int numberOfObjs = UnityEngine.Random.Range(1, GameDefines.maxNumOfStones);
			createSpecialObjects(stonePrototype, ItemType.stoneType, numberOfObjs);			
		}
		// create special items object
		if (cfg.bGenSpecialItems) {
			// Same exclusive bound: 3 to maxSpecialItems - 1 items.
			int numberOfObjs = UnityEngine.Random.Range(3, GameDefines.maxSpecialItems);
			createSpecialObjects(specialItemPrototype, ItemType.specialType, numberOfObjs);
		}
		// create cloud objects
		if (cfg.bGenClouds) {
			int numberOfObjs = UnityEngine.Random.Range(GameDefines.minClouds, GameDefines.maxClouds);
			createSpecialObjects(cloudPrototype, ItemType.cloudType, numberOfObjs);
		}
		
		// create normal object
		if (cfg.bIsConstellationMode && cfg.m_template != null) {
			createNormalObjectsWithTemplate(prototypes, cfg.m_template);
		} else {
			createNormalObjects(prototypes);
		}
		
		// Pooled objects not claimed by getNormalObject are destroyed here.
		ClearNormalObjPool();
	}
	
	private void ClearNormalObjPool()
	{
		for (int i = 0; i < m_normalObjPool.Count; i++) {
			if (null != m_normalObjPool[i]) {				
				Destroy(m_normalObjPool[i]);
				m_normalObjPool[i] = null;
			}
		}
		m_normalObjPool.Clear();
	}
	
	/// <summary>
	/// Starts each row's pieces moving, bottom row first, yielding one frame between rows so the
	/// rows start in sequence. It then polls each frame until piece.readycount returns to 0 before
	/// calling cb with ctxt. Every cell must hold a piece.
	/// </summary>
	public IEnumerator fallIntoPlace(CoCallback cb, CBContext ctxt)
	{
		for (int j = 0; j < GameDefines.MAX_Y; j++) {
			for (int i = 0; i < GameDefines.MAX_X; i++) {
				m_pieces[i,j].moveToDestinatedPlaceNoBounce();
			}
			yield return 0;
		}

		while (piece.readycount !=0) {
			yield return 0;
		}

		if (cb != null)
			cb(ctxt);
		yield break;
	}
	
	
	/// <summary>
	/// Takes the first pooled object whose piece type equals idx, moves it to the column's fall
	/// height and removes it from the pool; with no match it instantiates objPrototypes[idx] there.
	/// Either way the caller sets the piece fields.
	/// </summary>
	private GameObject getNormalObject(GameObject[] objPrototypes, int idx, int i, int j)
	{
		GameObject result = null;
		ItemType toBeFoundType = (ItemType)idx;
		bool hasFound = false;
		
		for (int m = 0; m < m_normalObjPool.Count; m++) {
			if (m_normalObjPool[m].GetComponent<piece>().type == toBeFoundType) {
				result = m_normalObjPool[m];
				result.transform.position = getObjectFallPositionbyIndex(i, j);
				break;
			}
		}
		if (null == result) {
			result = (GameObject)Instantiate(objPrototypes[idx], getObjectFallPositionbyIndex(i, j), Quaternion.identity);
		} else {
			m_normalObjPool.Remove(result);
		}
		
		return result;
	}
	
	// create normal object through template file
	private void createNormalObjectsWithTemplate(GameObject[] objPrototypes, int[,] template)
	{
		int templateWidth = template.GetLength(0);
		int templateHeight = template.GetLength(1);
		// The exclusive upper bound keeps the template inside the board: for a width of 4 on a
		// 10-wide board, templateXPos is 0 to 5, so the template reaches x = 8 at most.
		int templateXPos = UnityEngine.Random.Range(0, GameDefines.MAX_X - templateWidth);
		int templateYPos = UnityEngine.Random.Range(0, GameDefines.MAX_Y - templateHeight);
		Logger.Log(" Template Position at " + templateXPos + "," + templateYPos);
		// One color shared by every template vertex; index 0 is excluded here and for the filler
		// cells below, so prototype 0 never appears in this mode.
		int beginProtoIdx = UnityEngine.Random.Range(1, objPrototypes.GetLength(0));
		normalCount = 0;
		for (int j = 0; j < GameDefines.MAX_Y; j++) {
			for (int i = 0; i < GameDefines.MAX_X; i++) {
				if (null == m_board[i,j]) {
					int idx = UnityEngine.Random.Range(1, objPrototypes.GetLength(0));
					int vertexIdx = -1;
					
					// A cell inside the template rectangle with a non-negative value becomes a
					// vertex: it takes beginProtoIdx and stores the template value as vertexIndex.
					// Negative values and cells outside the rectangle keep a random color and
					// vertexIndex -1.
					if (i >= templateXPos && j >= templateYPos && (i - templateXPos) < templateWidth && (j - templateYPos) < templateHeight) {
						if (template[i - templateXPos, j - templateYPos] >= 0) {
							idx = beginProtoIdx;
							vertexIdx = template[i - templateXPos, j - templateYPos];
						}
					}
					m_board[i, j] = getNormalObject(objPrototypes, idx, i, j);
					m_pieces[i, j] = m_board[i,j].GetComponent<piece>();
					m_pieces[i, j].x = i;
					m_pieces[i, j].y = j;
					m_pieces[i, j].type = (ItemType)idx;
					m_pieces[i, j].orgType = (ItemType)idx;
					m_pieces[i, j].vertexIndex = vertexIdx;
					normalCount++;
					addTypeCount((ItemType)idx, 1);
				}
			}
		}
	}
	
	// create normal object through x and y and insert into array
	private void createNormalObjects(GameObject[] objPrototypes)
	{
		// Fills only cells that are still null, so stones, specials and clouds placed earlier keep
		// their cells; any prototype index may be drawn.
		normalCount = 0;
		for (int j = 0; j < GameDefines.MAX_Y; j++) {
			for (int i = 0; i < GameDefines.MAX_X; i++) {
				if (null == m_board[i,j]) {
					int idx = UnityEngine.Random.Range(0, objPrototypes.GetLength(0));
					m_board[i, j] = getNormalObject(objPrototypes, idx, i, j);
					m_pieces[i, j] = m_board[i,j].GetComponent<piece>();
					m_pieces[i, j].x = i;
					m_pieces[i, j].y = j;
					m_pieces[i, j].type = (ItemType)idx;
					m_pieces[i, j].orgType = (ItemType)idx;
					normalCount++;
					addTypeCount((ItemType)idx, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the cell with a new special-item object at its resting position rather than the
	/// fall height, and starts an animation chosen by type; other types start none. orgType and the
	/// type counts are left unchanged.
	/// </summary>
	public void changeToSpecialType(int x, int y, ItemType type)
	{
		Destroy(m_board[x,y]);
		m_board[x,y] = (GameObject)Instantiate(specialItemPrototype, getObjectPositionByIndex(x,y), Quaternion.identity);
		m_pieces[x,y] = m_board[x,y].GetComponent<piece>();
		m_pieces[x,y].x = x;
		m_pieces[x,y].y = y;
		m_pieces[x,y].type = type;
		switch (type) {
		case ItemType.goldenStarType:
			m_board[x,y].GetComponent<tk2dAnimatedSprite>().Play("Rotate");
			break;
		case ItemType.gravityBallType:
			m_board[x,y].GetComponent<tk2dAnimatedSprite>().Play("GravityBall");
			break;
		case ItemType.hammerType:
			m_board[x,y].GetComponent<tk2dAnimatedSprite>().Play("Hammer");
			break;
		case ItemType.TimePlusType:
			m_board[x,y].GetComponent<tk2dAnimatedSprite>().Play("TimePlus");
			break;
		case ItemType.ColorShuffleType:
			m_board[x,y].GetComponent<tk2dAnimatedSprite>().Play("ColorShuffle");
			break;
		}
	}
	
	/// <summary>
	/// The full requested number is added to the counts up front. Cells are drawn at random, and a
	/// draw that lands on an occupied cell is simply repeated. Stones use Range(1, MAX - 1), which
	/// keeps them off the outer ring: x runs from 1 to MAX_X - 2.
	/// </summary>
	private void createSpecialObjects(GameObject prototype, ItemType type, int numberOfObjs)
	{
		addTypeCount(type, numberOfObjs);
		int count = numberOfObjs;
		Logger.Log("number of special object is " + count.ToString());
		while (count > 0) {
			int idx_i, idx_j;
			if (type == ItemType.stoneType) {
				idx_i = UnityEngine.Random.Range(1, GameDefines.MAX_X - 1);
				idx_j = UnityEngine.Random.Range(1, GameDefines.MAX_Y - 1);
			} else {
				idx_i = UnityEngine.Random.Range(0, GameDefines.MAX_X);
				idx_j = UnityEngine.Random.Range(0, GameDefines.MAX_Y);
			}
			
			if (null == m_board[idx_i, idx_j]) {
				m_board[idx_i, idx_j] = 
					(GameObject)Instantiate(prototype, getObjectFallPositionbyIndex(idx_i, idx_j), Quaternion.identity);
				m_pieces[idx_i, idx_j] = m_board[idx_i,idx_j].GetComponent<piece>();
				m_pieces[idx_i, idx_j].x = idx_i;
				m_pieces[idx_i, idx_j].y = idx_j;
				m_pieces[idx_i, idx_j].type = type;
				count--;
			}
		}
	}
	
	/// <summary>
	/// Swaps two cells in both grids, exchanging the pieces' stored coordinates first so each
	/// piece's x and y match its new cell. With isSetPosition the pieces receive their new
	/// destinations; the falling code passes false and calls moveToDestinatedPlace on the filled
	/// cell itself.
	/// </summary>
	public void swap2piece(int x1, int y1, int x2, int y2, bool isSetPosition)
	{
		m_pieces[x1,y1].x = x2;
		m_pieces[x1,y1].y = y2;
		m_pieces[x2,y2].x = x1;
		m_pieces[x2,y2].y = y1;
		
		piece tmp = m_pieces[x1,y1];
		m_pieces[x1,y1] = m_pieces[x2,y2];
		m_pieces[x2,y2] = tmp;
		
		GameObject objtmp = m_board[x1,y1];
		m_board[x1,y1] = m_board[x2, y2];
		m_board[x2,y2] = objtmp;
		
		if (isSetPosition) {
			m_pieces[x1,y1].setDestinatedPlace();
			m_pieces[x2,y2].setDestinatedPlace();
		}
	}
	
	/// <summary>
	/// Centre of cell (x, y): x = 0 lies half a grid width to the right of leftMargin.
	/// </summary>
	public Vector3 getObjectPositionByIndex(int x, int y)
	{
		return new Vector3(GameDefines.leftMargin + (x + 0.5f) * GameDefines.perGridWidth, GameDefines.bottomMargin + (y + 0.5f) * GameDefines.perGridHeight, 0f);
	}
	
	/// <summary>
	/// Same formula, for callers without an instance.
	/// </summary>
	public static Vector3 GetObjectPositionByIndexStatic(int x, int y)
	{
		return new Vector3(GameDefines.leftMargin + (x + 0.5f) * GameDefines.perGridWidth, GameDefines.bottomMargin + (y + 0.5f) * GameDefines.perGridHeight, 0f);
	}
	
	/// <summary>
	/// Same x as the cell centre but a fixed height shared by every column; new and refilled pieces
	/// start here before moving to their cell.
	/// </summary>
	private Vector3 getObjectFallPositionbyIndex(int x, int y)
	{
		return new Vector3(GameDefines.leftMargin + (x + 0.5f) * GameDefines.perGridWidth, 2.53125f, 0f);
	}
	
	/// <summary>
	/// Breadth-first flood fill over the four orthogonal neighbours of cells that share the start
	/// cell's type. A visited piece is marked by temporarily setting its type to erasedType, so
	/// later queue entries for it fail the type check; the loop at the end restores the type. The
	/// result always includes the start object, so a lone piece returns just itself.
	/// </summary>
	public ArrayList getConnectedPiecesNormal(int x, int y)
	{
		ItemType type = m_pieces[x,y].type;
		ArrayList queue = new ArrayList();
		ArrayList result = new ArrayList();
		
		queue.Add(m_board[x,y]);
		while (queue.Count > 0) {
			piece tmp_piece = ((GameObject)queue[0]).GetComponent<piece>();
			if (tmp_piece.type == type) {
				tmp_piece.type = ItemType.erasedType;
				result.Add(queue[0]);
				int tmp_x = tmp_piece.x;
				int tmp_y = tmp_piece.y;
				
				if (tmp_x >= 1) {
					queue.Add(m_board[tmp_x -1, tmp_y]);
				}
				
				if (tmp_x < GameDefines.MAX_X - 1) {
					queue.Add(m_board[tmp_x + 1, tmp_y]);
				}
				
				if (tmp_y >= 1) {
					queue.Add(m_board[tmp_x, tmp_y -1]);
				}
				
				if (tmp_y < GameDefines.MAX_Y - 1) {
					queue.Add(m_board[tmp_x, tmp_y + 1]);
				}
			}
			queue.RemoveAt(0);
		}
		// reset types of erased pieces
		foreach (GameObject item in result) {
			item.GetComponent<piece>().type = type;
		}
		return result;
	}
	
	// return the pieces make a cross of x, y
	public ArrayList getConnectedPiecesGoldenStar(int x, int y)
	{
		ArrayList result = new ArrayList();
		result.Add(m_board[x,y]);
		
		for (int j = 0; j < GameDefines.MAX_Y; j++) {
			if ((int)m_pieces[x,j].type < 90 && m_pieces[x,j].type != ItemType.erasedType && j != y) {
				result.Add(m_board[x,j]);
			}
		}
		for (int i = 0; i < GameDefines.MAX_X; i++) {
			if ((int)m_pieces[i,y].type < 90 && m_pieces[i,y].type != ItemType.erasedType && i != x) {
				result.Add(m_board[i,y]);
			}
		}
		
		return result;
	}
	
	
	
	// get first stone obj to test whether stone has reach the bottom of board
	public GameObject getStoneObj()
	{
		bool hasFound = false;
		GameObject obj = null;
		for (int j = 0; j < GameDefines.MAX_Y; j++) {
			for (int i = 0; i < GameDefines.MAX_X; i++) {
				if (m_pieces[i,j].type == ItemType.stoneType) {
					obj = m_board[i,j];
					hasFound = true;
					break;
				}
			}
			if (hasFound) {
				break;
			}
		}
		return obj;
	}
	
	public void hidePieces(ArrayList eraseQ)
	{
		foreach (GameObject obj in eraseQ) {
			// The count is lowered under the piece's current type before that type is overwritten
			// with erasedType; swapping the two steps would subtract from erasedType instead.
			subtractTypeCount(obj.GetComponent<piece>().type, 1);
			obj.GetComponent<piece>().type = ItemType.erasedType;
			AlphaAnimator.hideEx(obj);
		}
	}
	
	/// <summary>
	/// Single-object form of hidePieces, with the same step order.
	/// </summary>
	public void hidePiece(GameObject obj)
	{
		subtractTypeCount(obj.GetComponent<piece>().type, 1);
		obj.GetComponent<piece>().type = ItemType.erasedType;
		AlphaAnimator.hideEx(obj);
	}
	
	/// <summary>
	/// Returns true as soon as a cell holds a type above 90 other than stoneType or TimePlusType,
	/// or a piece has a same-type orthogonal neighbour; returns false only after scanning the whole
	/// board.
	/// </summary>
	public bool hasMoves()
	{
		for (int j = 0; j < GameDefines.MAX_Y; j++) {
			for (int i = 0; i < GameDefines.MAX_X; i++) {
				if ((int)m_pieces[i,j].type > 90 &&
					m_pieces[i,j].type != ItemType.stoneType &&
					m_pieces[i,j].type != ItemType.TimePlusType) {
					return true;
				}
				if (hasConnectedPiece(i, j)) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Erased cells and types of 90 or above never match; otherwise each in-range orthogonal
	/// neighbour is compared by type, and a single match is enough.
	/// </summary>
	public bool hasConnectedPiece(int hitx, int hity)
	{
		ItemType currtype = m_pieces[hitx, hity].type;
		if (currtype == ItemType.erasedType || (int)currtype >= 90) {
			return false;
		}
		
		if (hitx >= 1) {
			if (m_pieces[hitx -1, hity].type == currtype) {
				return true;
			}
		}
		
		if (hitx < GameDefines.MAX_X - 1) {
			if (m_pieces[hitx + 1, hity].type == currtype) {
				return true;
			}
		}
		
		if (hity >= 1) {
			if (m_pieces[hitx, hity - 1].type == currtype) {
				return true;
			}
		}
		
		if (hity < GameDefines.MAX_Y - 1) {
			if (m_pieces[hitx, hity + 1].type == currtype) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Polls once a frame until piece.readycount is 0, then calls cb with ctxt if one was given.
	/// </summary>
	public IEnumerator WaitFallingFinish(CoCallback cb, CBContext ctxt)
	{
		while (piece.readycount !=0) {
			yield return 0;
		}
		if (cb != null)
			cb(ctxt);
		yield break;
	}
	
    /// <summary>
    /// For up and down, it records per column the first visible cloud met when scanning from the
    /// edge the pieces move toward: from y = 0 for DirDown and from the top for DirUp. A column
    /// with no visible cloud gets MAX_Y for DirDown and -1 for DirUp, which overwrites the sentinel
    /// for that whole axis. Left and right do the same per row, scanning from x = 0 for DirLeft and
    /// from the right edge for DirRight.
    /// </summary>
    private void calculateBoardConstraints(SM_Direction currDir)
    {
        int iStart = 0;
        int iInc = 1;
        if (currDir == SM_Direction.DirDown || currDir == SM_Direction.DirUp) {
			if (currDir == SM_Direction.DirUp) {
				iStart = GameDefines.MAX_Y - 1;
				iInc = -1;
			}
			string debugInfo = "Constraint X ";
			for (int i = 0; i < boardConstraintPosX.Length; i++) {
				int result = GameDefines.MAX_Y;
				if (currDir == SM_Direction.DirUp) {
					result = -1;
				}
				for (int j = iStart; j < GameDefines.MAX_Y && j >= 0; j+=iInc) { // 8-0, down
					if (m_board[i, j].renderer.enabled && m_pieces[i, j].type == ItemType.cloudType) {
						result = j;
						break;
					}
				}
				boardConstraintPosX[i] = result;
				debugInfo = debugInfo + " " + result;
			}
			Logger.Log(debugInfo);
		} else if (currDir == SM_Direction.DirLeft || currDir == SM_Direction.DirRight) {
			if (currDir == SM_Direction.DirRight) {
				iStart = GameDefines.MAX_X - 1;
				iInc = -1;
			}
			string debugInfo = "Constraint Y ";
			for (int j = 0; j < boardConstraintPosY.Length; j++) {
				int result = GameDefines.MAX_X;
				if (currDir == SM_Direction.DirRight) {
					result = -1;
				}
				for (int i = iStart; i < GameDefines.MAX_X && i >= 0; i+=iInc) {
					if (m_board[i, j].renderer.enabled && m_pieces[i, j].type == ItemType.cloudType) {
						result = i;
						break;
					}
				}
				boardConstraintPosY[j] = result;
				debugInfo = debugInfo + " " + result;
			}
			Logger.Log(debugInfo);
		}
    }
	
	// strategy of doing constraints when falling, if has constraint, separate calculation to two: DirDown + opposite dir
	private void calculatePiecesFallingOld(SM_Direction currDir)
	{
		if (m_config.bHasCloudConstraint) {
	        calculateBoardConstraints(currDir);
			
			// The opposite direction comes from negating the enum value, so it is the opposite
			// only if SM_Direction pairs opposite directions as negated values.
			SM_Direction opposite = (SM_Direction)(-1 * (int)currDir);
			// The first pass compacts each line up to the cloud, leaving the cloud out; the second
			// runs the other way with the cloud cell inside its range.
			calculatePiecesFallingInternal(currDir, false);
			calculatePiecesFallingInternal(opposite, true);
		} else {
			calculatePiecesFallingInternal(currDir);
		}
	}
	
	/// <summary>
	/// Acts only when both the config and needHandleGaps allow it, and then returns true and clears
	/// the flag whether or not anything moved. A column counts as empty when its bottom cell is
	/// hidden. Each empty column is carried leftward by whole-column swaps until it meets another
	/// empty column or reaches x = 0, so the visible columns shift one step right. Bottoms visible,
	/// visible, empty: swap columns 2 and 1, then 1 and 0, giving empty, visible, visible.
	/// </summary>
	public bool fillGapsInBottom()
	{
		bool hasGap = false;
		if (m_config.bHandleGaps && needHandleGaps) {
			hasGap = true;
			for(int i = 0; i < GameDefines.MAX_X; i++) {
				if (!m_board[i, 0].renderer.enabled && i > 0)
				{
					for (int j = i - 1; j >= 0; j--) {
						if (!m_board[j, 0].renderer.enabled ) {
							break;
						}
						for (int k = 0; k < GameDefines.MAX_Y; k++) {
							swap2piece(j + 1, k, j, k, true);
						}
					}
				}
			}
			needHandleGaps = false;
		}
		
		return hasGap;
	}
	
	// do refilling for all not-rendering pieces
	private void refillPieces(GameObject[] objPrototypes)
	{
		Logger.Log("now refilling" + Time.time.ToString());
		for (int i = 0; i < GameDefines.MAX_X; i++) {
			for (int j = 0; j < GameDefines.MAX_Y; j++) {
				if (false == m_board[i, j].renderer.enabled) {
					// refresh the gameObject, but not the location
					int idx = UnityEngine.Random.Range(0, objPrototypes.GetLength(0));
					// fade in back
					AlphaAnimator.getAnimatorComponent(m_board[i, j]).stopAnimation();
					tk2dAnimatedSprite sprite = m_board[i, j].GetComponent<tk2dAnimatedSprite>();
					sprite.anim = (tk2dSpriteAnimation)Resources.Load(m_protoAnimNames[idx], typeof (tk2dSpriteAnimation));
					
					m_board[i, j].renderer.enabled = true;
					m_board[i, j].GetComponent<tk2dSprite>().color = Color.white;
					m_board[i, j].transform.position = getObjectFallPositionbyIndex(i, j);
					m_board[i, j].transform.localScale = new Vector3(1, 1, 1);
					m_pieces[i, j] = m_board[i,j].GetComponent<piece>();
					m_pieces[i, j].x = i;
					m_pieces[i, j].y = j;
					m_pieces[i, j].type = (ItemType)idx;
					m_pieces[i, j].orgType = (ItemType)idx;
					m_pieces[i, j].moveToDestinatedPlace();
				}
			}
		}
	}
	
	/// <summary>
	/// Selects hidden cells the same way, but destroys the object and its piece and instantiates a
	/// fresh prototype at the fall height.
	/// </summary>
	private void refillPiecesOLD(GameObject[] objPrototypes)
	{
		for (int i = 0; i < GameDefines.MAX_X; i++) {
			for (int j = 0; j < GameDefines.MAX_Y; j++) {
				if (false == m_board[i, j].renderer.enabled) {
					// destroy the old one
					Destroy(m_board[i, j]);
					m_board[i, j] = null;
					if (null != m_pieces[i, j]) {
						Destroy(m_pieces[i, j]);
						m_pieces[i, j] = null;
					}
					
					// instantiate new one
					int idx = UnityEngine.Random.Range(0, objPrototypes.GetLength(0));
					m_board[i, j] = (GameObject)Instantiate(objPrototypes[idx], getObjectFallPositionbyIndex(i, j), Quaternion.identity);
					m_pieces[i, j] = m_board[i,j].GetComponent<piece>();
					m_pieces[i, j].x = i;
					m_pieces[i, j].y = j;
					m_pieces[i, j].type = (ItemType)idx;					
					m_pieces[i, j].orgType = (ItemType)idx;
					m_pieces[i, j].moveToDestinatedPlace();					
				}
			}
		}
	}
	
	// if there are erased pieces appear, let the pieces below them go down
	public void calculatePiecesFalling(SM_Direction currDir)
	{
		if (currDir == SM_Direction.DirDown || currDir == SM_Direction.DirUp) {
			for (int i = 0; i < GameDefines.MAX_X; i++) {
				int iStart = 0;
				int iInc = 1;
				if (currDir == SM_Direction.DirUp) {
					iStart = GameDefines.MAX_Y - 1;
					iInc = -1;
				}
				
				int beginidx = iStart;
				for (int j = iStart; j < GameDefines.MAX_Y && j >= 0; j+=iInc) { // 8-0, down
					if (m_pieces[i, j].type == ItemType.stoneType) {
						processSegmentWithCloudsColumn(i, beginidx, j);
						// The next segment starts just past the stone; a stone in the last cell
						// puts beginidx outside the board, and the tail step below is skipped.
						beginidx = j + iInc;
					}
				}
				if (beginidx >= 0 && beginidx < GameDefines.MAX_Y) {
					if (currDir == SM_Direction.DirDown) {
						// The end index is one past the board in the walk direction: MAX_Y when
						// walking up the array, -1 when walking down.
						processSegmentWithCloudsColumn(i, beginidx, GameDefines.MAX_Y);
					} else {
						processSegmentWithCloudsColumn(i, beginidx, -1);
					}
				}
			}
		} else if (currDir == SM_Direction.DirLeft || currDir == SM_Direction.DirRight) {
			for (int j = 0; j < GameDefines.MAX_Y; j++) {
				int iStart = 0;
				int iInc = 1;
				if (currDir == SM_Direction.DirRight) {
					iStart = GameDefines.MAX_X - 1;
					iInc = -1;
				}
				int beginidx = iStart;
				for (int i = iStart; i < GameDefines.MAX_X && i >= 0; i+=iInc) {
					if (m_pieces[i, j].type == ItemType.stoneType) {
						processSegmentWithCloudsRow(j, beginidx, i);
						beginidx = i + iInc;
					}
				}
				if (beginidx >= 0 && beginidx < GameDefines.MAX_X) {
					if (currDir == SM_Direction.DirLeft) {
						processSegmentWithCloudsRow(j, beginidx, GameDefines.MAX_X);
					} else {
						processSegmentWithCloudsRow(j, beginidx, -1);
					}
				}
			}
		}
		
		if (m_config.bRefill) {
			refillPieces(prototypes);
		}
	}
	
	/// <summary>
	/// The walk direction follows from the indices, with start above end meaning decreasing. Only a
	/// visible cloud splits the segment, and only the first one met.
	/// </summary>
	private void processSegmentWithCloudsColumn(int columnx, int startidx, int endindex)
	{
		int iInc = 1;
		if (startidx == endindex) {
			return;
		}
		if (startidx > endindex) {
			iInc = -1;
		}
		int foundCloudIndex = -1;
		for (int j = startidx; j != endindex; j+=iInc) { // 8-0, down
			if (m_board[columnx, j].renderer.enabled && m_pieces[columnx, j].type == ItemType.cloudType) {
				foundCloudIndex = j;
				break;
			}
		}
		if (foundCloudIndex == -1) {
			calculatePiecesFallingColumn(columnx, startidx, endindex);
		} else {
			// process two segments one by one
			calculatePiecesFallingColumn(columnx, startidx, foundCloudIndex);
			// The far side of the cloud is compacted backwards, from the segment end toward the
			// cell next to the cloud. For a run 0..8 with a cloud at 4, that is 0..3 toward 4,
			// then 8..5 toward 4: the cloud itself stays out of both.
			calculatePiecesFallingColumn(columnx, (endindex - iInc), foundCloudIndex);
		}
	}
	
	/// <summary>
	/// Row counterpart of processSegmentWithCloudsColumn, splitting at the first visible cloud.
	/// </summary>
	private void processSegmentWithCloudsRow(int rowy, int startidx, int endindex)
	{
		int iInc = 1;
		if (startidx == endindex) {
			return;
		}
		if (startidx > endindex) {
			iInc = -1;
		}
		int foundCloudIndex = -1;
		for (int i = startidx; i != endindex; i+=iInc) { // 8-0, down
			if (m_board[i, rowy].renderer.enabled && m_pieces[i, rowy].type == ItemType.cloudType) {
				foundCloudIndex = i;
				break;
			}
		}
		if (foundCloudIndex == -1) {
			calculatePiecesFallingRow(rowy, startidx, endindex);
		} else {
			// process two segments one by one
			calculatePiecesFallingRow(rowy, startidx, foundCloudIndex);
			// As in the column case, the far side is compacted from the segment end back toward
			// the cloud, leaving the cloud cell out.
			calculatePiecesFallingRow(rowy, (endindex - iInc), foundCloudIndex);
		}
	}
	
	// calculate all falling pieces in a column from startidx to endindex, and the iInc direction means which direction the pieces go
	private void calculatePiecesFallingColumn(int columnx, int startidx, int endindex)
	{
		int iInc = 1;
		if (startidx == endindex) {
			return;
		}
		if (startidx > endindex) {
			iInc = -1;
		}
		
		for (int j = startidx; j != endindex; j+=iInc) { // 8-0, down
			if (false == m_board[columnx, j].renderer.enabled) {
				// find upper pieces
				for (int k = j; k!= endindex; k+= iInc) {
					if (m_board[columnx,k].renderer.enabled) {
						swap2piece(columnx, j, columnx, k, false);
						m_pieces[columnx,j].moveToDestinatedPlace();
						break;
					}
				}
			}
		}
	}
	
	// calculate all falling pieces in a row from startidx to endindex, and the iInc direction means which direction the pieces go
	private void calculatePiecesFallingRow(int rowy, int startidx, int endindex)
	{
		int iInc = 1;
		if (startidx == endindex) {
			return;
		}
		if (startidx > endindex) {
			iInc = -1;
		}
		
		for (int i = startidx; i != endindex; i+=iInc) { // 8-0, down
			if (false == m_board[i, rowy].renderer.enabled) {
				// find upper pieces
				for (int k = i; k!= endindex; k+= iInc) {
					if (m_board[k, rowy].renderer.enabled) {
						swap2piece(i, rowy, k, rowy, false);
						m_pieces[i,rowy].moveToDestinatedPlace();
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Compacts toward the bottom, top, right or left edge, bounded by the constraint arrays when
	/// they hold a value other than the sentinel. inclusive decides whether the cloud cell is
	/// inside the range: for DirDown with a cloud at y = 4, exclusive scans 0 to 3 and inclusive
	/// scans 0 to 4. When the nearest visible cell is a stone, nothing moves and the search stops,
	/// so the hole stays and pieces beyond the stone are not pulled through.
	/// </summary>
	private void calculatePiecesFallingInternal(SM_Direction currDir, bool inclusive = true)
	{
		if (currDir == SM_Direction.DirDown) {
	        for (int x = 0; x < GameDefines.MAX_X; x++) {
	            int height = GameDefines.MAX_Y;
				if (boardConstraintPosX[x] != INIT_CONSTRAINT_POS) {
					// A column without a cloud holds MAX_Y after calculateBoardConstraints for
					// DirDown, so the exclusive pass covers the whole column and the inclusive
					// DirUp pass that follows starts its range at MAX_Y and covers nothing.
					height = inclusive ? (boardConstraintPosX[x] + 1) : boardConstraintPosX[x];
				}
				
				for (int y = 0; y < height; y++) {
					GameObject tmpObj = m_board[x,y];
					if (false == tmpObj.renderer.enabled) {
						// find upper pieces                
						for (int k = y; k < height; k++) {
							if (m_board[x,k].renderer.enabled) {
								// stone doesn't fall
								if (m_pieces[x,k].type != ItemType.stoneType) {
									swap2piece(x,y,x,k, false);
									m_pieces[x,y].moveToDestinatedPlace();
								}
								break;
							}
						}
					}
				}
	        }
		} else if (currDir == SM_Direction.DirUp) {
	        for (int x = 0; x < GameDefines.MAX_X; x++) {
				int heightEnd = 0;
				if (boardConstraintPosX[x] != INIT_CONSTRAINT_POS) {
	            	heightEnd = inclusive? boardConstraintPosX[x] : (boardConstraintPosX[x] + 1);
				}
							
				for (int y = GameDefines.MAX_Y - 1; y >= heightEnd; y--) { // 8-0, up
					GameObject tmpObj = m_board[x,y];
					if (false == tmpObj.renderer.enabled) {
						// find upper pieces
						for (int k = y; k >= heightEnd; k--) {
							if (m_board[x,k].renderer.enabled) {
								// stone doesn't fall
								if (m_pieces[x,k].type != ItemType.stoneType) {
									swap2piece(x,y,x,k, false);
									m_pieces[x,y].moveToDestinatedPlace();							
								}
								break;						
							}
						}
					}
				}
	        }
		} else if (currDir == SM_Direction.DirRight) {
	        for (int y = 0; y < GameDefines.MAX_Y; y++) {
				int heightEnd = 0;
				if (boardConstraintPosY[y] != INIT_CONSTRAINT_POS) {
	            	heightEnd = inclusive ? boardConstraintPosY[y] : boardConstraintPosY[y] + 1;
				}
								
				for (int x = GameDefines.MAX_X - 1; x >= heightEnd; x--) { // 9-0, right
					GameObject tmpObj = m_board[x,y];
					if (false == tmpObj.renderer.enabled) {
						// find upper pieces
						for (int k = x; k >= heightEnd; k--) {
							if (m_board[k,y].renderer.enabled) {
								// stone doesn't fall
								if (m_pieces[k,y].type != ItemType.stoneType) {
									swap2piece(x, y, k, y, false);
									m_pieces[x, y].moveToDestinatedPlace();
								}
								break;
							}
						}
					}
				}
	        }
		} else if (currDir == SM_Direction.DirLeft) {
	        for (int y = 0; y < GameDefines.MAX_Y; y++) {
				int heightEnd = GameDefines.MAX_X;
				if (boardConstraintPosY[y] != INIT_CONSTRAINT_POS) {
	            	heightEnd = inclusive? (boardConstraintPosY[y]+1) : boardConstraintPosY[y];
				}
							
				for (int x = 0; x < heightEnd; x++) { // 0-9, left
					GameObject tmpObj = m_board[x, y];
					if (false == tmpObj.renderer.enabled) {
						// find upper pieces                
						for (int k = x; k < heightEnd; k++) {
							if (m_board[k,y].renderer.enabled) {
								// stone doesn't fall
								if (m_pieces[k,y].type != ItemType.stoneType) {
									swap2piece(x, y, k, y, false);
									m_pieces[x,y].moveToDestinatedPlace();
								}
								break;
							}
						}
					}
				}
	        }
		}
	}
}
