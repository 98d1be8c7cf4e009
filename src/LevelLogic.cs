/*
 * Runs a game scene from start to game over. Start reads the mode from PlayerPrefs, fills the
 * LevelConfig, then either queues the tutorial or builds the board, and newBoard queues the first
 * fall and a count-down whose callback starts the round. Update reads input only while the round
 * runs with no menu or move in play. Each move raises m_isBusy and ends with a queued fall whose
 * callback, OnActionDone, clears it and ends the round when no move is left. Animations get a
 * CBContext that holds the board, this controller and the static fall direction at the moment they
 * are queued.
 */
using UnityEngine;
using System.Collections;
using GameData;

/// <summary>
/// Controller of the game scene, on the main object beside LevelData, ScoreManager, the ProcessQ
/// queues and the AsyncAnim components. It reads taps, strokes and tilts, and queues the animations
/// that play each move, round and constellation level: long routines that must not hold the board
/// run in the parallel queue, the board's own steps in the sequential one.
/// </summary>
public class LevelLogic : MonoBehaviour
{
	public HUDControl hudControl;
	public BackgroundControl backgroundControl;
	public GuiDialog guiDialog;
	public TheSun theSun;
	public MusicVisualizer musicVisualizer;
	public ConstellationThumbGenerator thumbGenerator;
	public GameObject inGameMenu;
	public GameObject shareMenu;
	public ScreenshotLoader screenshotLoader;
	public UIInput shareMessageInput;
	
	public int GameMode = 0;
	public bool MenuLock = false;
	public ConstellationModeState CMState = ConstellationModeState.CM_Draw;
	
	/// <summary>
	/// Static, so GetDirection serves callers without a reference, and it outlives a scene load;
	/// Start and newBoard both reset it to down.
	/// </summary>
	private static SM_Direction s_direction = SM_Direction.DirDown;
	
	private LevelData m_data;
	private ScoreManager m_score;
	private ProcessQSequential m_seqQ;
	private ProcessQParallel m_parallelQ;
	private ConstellationLevelManager m_constLevelMgr;
	private IConstellationTracker m_tracker;
	private LevelConfig m_config = new LevelConfig();
	
	// the round runs from the end of the count-down until time is up, no move is left or the
	// constellation level is cleared; taps are read only while it runs and no action is playing
	private bool m_isRoundRunning = false;
	/// <summary>
	/// Raised when a move is queued, and cleared by OnActionDone or at once when a tap does
	/// nothing.
	/// </summary>
	private bool m_isBusy = false;
	private bool m_isInMenu = false;
	private GameObject m_currentMenu = null;
	private bool m_freeGravity = false;
	/// <summary>
	/// Counts the direction changes since enableFreeGravity.
	/// </summary>
	private int m_rotateCnt = 0;
	private bool m_isStroking = false;
	/// <summary>
	/// Whether any touch of the current stroke drew, so a stroke counts and checks only if it did.
	/// </summary>
	private bool m_strokeDrawn = false;
	/// <summary>
	/// -1 means there is no last cell, so the next hit always counts as a move.
	/// </summary>
	private int m_lastHitX = -1;
	private int m_lastHitY = -1;
	
	public static SM_Direction GetDirection()
	{
		return s_direction;
	}
	
	void Start ()
	{
		s_direction = SM_Direction.DirDown;
		// Static state from an earlier scene load is cleared before anything else reads it.
		AnimGravityBall.GravityBallInEffect = false;
		m_data = GetComponent<LevelData>();
		m_score = GetComponent<ScoreManager>();
		m_seqQ = GetComponent<ProcessQSequential>();
		m_parallelQ = GetComponent<ProcessQParallel>();
		m_constLevelMgr = GetComponent<ConstellationLevelManager>();
		m_tracker = GetComponent<IConstellationTracker>();
		
		// Default 0 falls to arcade; 1 and 2 are the classical modes and 3 is constellation.
		GameMode = PreviewLabs.PlayerPrefs.GetInt("GameMode", 0);
		// The pass marks depend on the mode, so the score restarts once the mode is known.
		m_score.setGameMode(GameMode);
		m_score.resetScore();
		m_score.newRound();
		updateHUD();
		switch (GameMode) {
		case 1:
			m_config.setClassicalMode1();
			break;
		case 2:
			m_config.setClassicalMode2();
			break;
		case 3:
			m_config.setConstellationMode();
			// A missing key gives -1, which startConstellationLevel takes as free play.
			startConstellationLevel(PreviewLabs.PlayerPrefs.GetInt("ConstellationLevel", -1));
			break;
		default:
			m_config.setArcadeMode();
			break;
		}
		hudControl.SetLevelConfig(m_config);
		
		if (GameSettings.GetTutorialEnable(GameMode)) {
			// The tutorial runs before the first board; its callback turns the tutorial off for
			// this mode and then builds the board.
			AddToSeqQ(anim<AnimLiveTutorial>(), OnTutorialDone, null);
		} else {
			newBoard();
		}
	}
	
	private void startConstellationLevel(int level)
	{
		m_tracker.m_data = m_data;
		// A negative level means free play, and no template, number or thumbnail is loaded.
		m_config.bIsConstellationFreeMode = level < 0;
		if (level >= 0) {
			m_constLevelMgr.loadLevelByIndex(level);
			m_config.m_template = m_constLevelMgr.getLevelTemplate();
			hudControl.SetConstellationLevelNum(level + 1);
			thumbGenerator.GenerateThumbnail(m_constLevelMgr.getVertexList(), m_constLevelMgr.getEdgeList(), m_constLevelMgr.getLevelBound());
		}
	}
	
	void Update ()
	{
		// Checked before the input gate, so tilting changes the fall direction even during a move
		// or a menu; each change queues a fall in the new direction.
		if (m_freeGravity) {
			SM_Direction dir = AccelUtility.getCurrentDirection(s_direction);
			if (dir != s_direction) {
				s_direction = dir;
				m_rotateCnt++;
				AddToSeqQ(anim<AnimPieceFall>());
			}
		}
		
		if (!m_isRoundRunning || m_isInMenu || MenuLock || m_isBusy) {
			return;
		}
		// Time-up is checked before input, so a tap on the last frame is not played.
		if (hudControl.isTimeUp()) {
			endRound(true);
		} else if (GameMode == 3) {
			updateConstellationInput();
		} else if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)) {
			ConstVertex2D hit = InputHelper.getHitPosition();
			if (hit != null) {
				onTap(hit.x, hit.y);
			}
		}
	}
	
	// queues
	
	/// <summary>
	/// A null context gets the board, this controller and the current direction.
	/// </summary>
	public void AddToSeqQ(AsyncAnim anim, CoCallback cb = null, CBContext ctxt = null)
	{
		m_seqQ.enQueue(newQItem(anim, cb, ctxt));
	}
	
	public void AddToParallelQ(AsyncAnim anim, CoCallback cb = null, CBContext ctxt = null)
	{
		m_parallelQ.enQueue(newQItem(anim, cb, ctxt));
	}
	
	private QCoroutineItem newQItem(AsyncAnim anim, CoCallback cb, CBContext ctxt)
	{
		QCoroutineItem item = new QCoroutineItem();
		item.routineObj = anim;
		item.callback = cb;
		// A null context gets a new one, so the direction is the one current at queue time, not
		// when the animation runs.
		item.context = (ctxt != null) ? ctxt : newContext();
		return item;
	}
	
	private CBContext newContext()
	{
		CBContext ctxt = new CBContext();
		ctxt.data = m_data;
		ctxt.levelLogic = this;
		ctxt.currDir = s_direction;
		return ctxt;
	}
	
	private T anim<T>() where T : AsyncAnim
	{
		return AsyncAnim.getComponentInstance<T>(gameObject);
	}
	
	// rounds
	
	private void OnTutorialDone(CBContext ctxt)
	{
		GameSettings.SetTutorialEnable(GameMode, false);
		newBoard();
	}
	
	private void newBoard()
	{
		s_direction = SM_Direction.DirDown;
		if (GameMode == 3) {
			clearDrawing();
		}
		m_data.createLevel(m_config);
		AddToSeqQ(anim<AnimInitFalling>());
		// Queued after the initial fall, and its callback is what starts the round.
		AddToSeqQ(AnimationFactory.GetAnimationByName("CountDown", gameObject), OnCountDownDone, null);
	}
	
	private void OnCountDownDone(CBContext ctxt)
	{
		m_isRoundRunning = true;
		resumeTime();
	}
	
	private void endRound(bool isTimeUp)
	{
		// Cleared first, so Update stops reading taps and OnActionDone cannot end the round a
		// second time.
		m_isRoundRunning = false;
		pauseTime();
		saveRecords();
		if (isTimeUp) {
			AddToSeqQ(anim<AnimTimeUp>());
		}
		CBContext ctxt = newContext();
		// Waits 1 second between the time-up animation and the stat board.
		ctxt.extraParams = iTween.Hash("waittime", 1.0f);
		AddToSeqQ(anim<AnimSimpleWait>(), null, ctxt);
		AddToSeqQ(anim<AnimStatBoard>());
	}
	
	private void saveRecords()
	{
		// The high score is per mode and is written only when beaten.
		if (m_score.getCurrentScore() > GameSettings.GetCurrentHighScore(GameMode)) {
			GameSettings.SetCurrentHighScore(m_score.getCurrentScore(), GameMode);
		}
		if (m_score.getMaxCombo() > GameSettings.MaxCombo) {
			GameSettings.MaxCombo = m_score.getMaxCombo();
		}
		// Rescued stars add up every round, unlike the records above.
		GameSettings.AddStarsRescued(m_score.getStarSaved());
		if (!m_config.bRefill) {
			// A whole percent, with the integer division truncating: 29 saved of 40 normal pieces
			// gives 2900 / 40 = 72.
			GameSettings.BestLevelCompleteness = m_score.getStarSaved() * 100 / m_data.getNormalCount();
		}
		if (GameMode == 2) {
			// Mode 2 only.
			GameSettings.LongestTunes = m_score.getRoundMaxPieceHit();
		}
	}
	
	public void GoNextLevel()
	{
		// Starts the score's next round, draws a backdrop, resets time and star power, then builds
		// a new board with its own count-down.
		m_score.newRound();
		backgroundControl.randomBG();
		hudControl.ResetTime();
		hudControl.ResetStarPower();
		updateHUD();
		newBoard();
	}
	
	public void showGameOverDialog()
	{
		piece.isGameOver = true;
		guiDialog.showDialog2Btn(new Vector3(0f, 1.1f, -3f), "Game Over", "Retry", gameObject, "OnRetry", "Menu", gameObject, "OnMainMenu");
		// Starts the leaderboard score update coroutine with the argument 0.1.
		StartCoroutine(GameCenterScoreTool.UpdateGameCenterScores(0.1f));
	}
	
	/// <summary>
	/// True once the round is over (time up, no move left, level cleared) until the next round
	/// starts.
	/// </summary>
	public bool queryIsGameOverState()
	{
		return !m_isRoundRunning;
	}
	
	// sent by ScoreManager when the round score reaches the pass mark
	private void RoundPassEvent()
	{
		AddToParallelQ(anim<AnimPass>());
		// An empty callback is passed, not null.
		AddToParallelQ(anim<AnimPixieDust>(), delegate(CBContext ctxt) {}, null);
	}
	
	public void pauseTime()
	{
		hudControl.PauseTime();
		m_score.TimerControl(false);
	}
	
	/// <summary>
	/// Time runs only while the round runs and no menu is open.
	/// </summary>
	public void resumeTime()
	{
		// OnCountDownDone sets the round flag before calling this, or time would stay paused.
		if (m_isRoundRunning && !m_isInMenu) {
			hudControl.ResumeTime();
			m_score.TimerControl(true);
		}
	}
	
	public void enableFreeGravity()
	{
		m_freeGravity = true;
		m_rotateCnt = 0;
	}
	
	public void disableFreeGravity()
	{
		m_freeGravity = false;
		// Leaving free gravity restores down and queues a fall only when the board was tilted away
		// from it.
		if (s_direction != SM_Direction.DirDown) {
			s_direction = SM_Direction.DirDown;
			AddToSeqQ(anim<AnimPieceFall>());
		}
	}
	
	public int getRotateCnt()
	{
		return m_rotateCnt;
	}
	
	public ScoreManager getScoreManager()
	{
		return m_score;
	}
	
	public LevelConfig getCurrentConfig()
	{
		return m_config;
	}
	
	public ConstellationLevelManager getConstLevelManager()
	{
		return m_constLevelMgr;
	}
	
	private void updateHUD()
	{
		hudControl.UpdateScore(m_score.getCurrentScore());
		hudControl.UpdateLevel(m_score.getCurrentLevel());
		hudControl.UpdateDayValue(m_score.getCurrentRound());
		hudControl.UpdateStarPower(m_score.getRoundPassPercentage());
	}
	
	// moves
	
	/// <summary>
	/// Acts by the tapped piece's type. Every move ends with a fall, after which OnActionDone
	/// frees the board again.
	/// </summary>
	private void onTap(int x, int y)
	{
		GameObject obj = m_data.m_board[x, y];
		CBContext ctxt = newContext();
		ctxt.x = x;
		ctxt.y = y;
		ctxt.target = obj;
		ctxt.position = obj.transform.position;
		// Set before queueing; every branch but a tap on a lone star or stone ends in
		// fallThenIdle, whose callback clears it.
		m_isBusy = true;
		
		switch (m_data.m_pieces[x, y].type) {
		case ItemType.specialType:
			AddToSeqQ(anim<SpecialItemPicker>(), fallThenIdle, ctxt);
			break;
		case ItemType.goldenStarType: {
			ArrayList crossed = m_data.getConnectedPiecesGoldenStar(x, y);
			// The golden star itself is taken out, so only the other crossed pieces are rewarded,
			// and only if there are any.
			crossed.Remove(obj);
			AddToSeqQ(anim<AnimLightning>(), null, ctxt);
			AddToSeqQ(anim<AnimHidePiecesGoldStar>(), null, ctxt);
			fallThenIdle(ctxt);
			if (crossed.Count > 0) {
				rewardStars(crossed, ctxt);
			}
			break;
		}
		case ItemType.gravityBallType:
			// runs beside the board: it keeps free gravity on for seconds after its callback
			AddToParallelQ(anim<AnimGravityBall>(), fallThenIdle, ctxt);
			break;
		case ItemType.hammerType: {
			GameObject stone = m_data.getStoneObj();
			if (stone != null) {
				// The hammer aims at the stone: the stone becomes the target and position, and
				// both pieces are in targets. One stone is scored. Without a stone, the hammer is
				// still hidden and the board falls.
				ctxt.target = stone;
				ctxt.targets = new GameObject[] { obj, stone };
				ctxt.position = stone.transform.position;
				AddToSeqQ(anim<AnimHammer>(), null, ctxt);
				showScore(m_score.submitNumberOfStonesBroken(1), ctxt);
			}
			AddToSeqQ(anim<AnimHidePiecesGeneric>(), null, ctxt);
			fallThenIdle(ctxt);
			break;
		}
		case ItemType.TimePlusType:
			AddToParallelQ(anim<AnimTImePlus>(), null, ctxt);
			AddToSeqQ(anim<AnimHidePiecesGeneric>(), null, ctxt);
			fallThenIdle(ctxt);
			break;
		case ItemType.ColorShuffleType:
			AddToSeqQ(anim<AnimHidePiecesGeneric>(), null, ctxt);
			AddToSeqQ(anim<AnimColorShuffle>(), null, ctxt);
			fallThenIdle(ctxt);
			break;
		case ItemType.cloudType:
			AddToParallelQ(anim<AnimCloudFade>(), null, ctxt);
			AddToSeqQ(anim<AnimHidePiecesGeneric>(), null, ctxt);
			fallThenIdle(ctxt);
			showScore(m_score.submitNumberOfCloudErased(1), ctxt);
			break;
		default:
			if (m_data.hasConnectedPiece(x, y)) {
				ArrayList stars = m_data.getConnectedPiecesNormal(x, y);
				// Arcade only: a group of StarMergeThreshold or more stars merges; smaller groups,
				// or any group in other modes, spin and hide.
				if (GameMode == 0 && stars.Count >= GameDefines.StarMergeThreshold) {
					ctxt.targets = (GameObject[])stars.ToArray(typeof(GameObject));
					AddToSeqQ(anim<AnimMergePieces>(), null, ctxt);
				} else {
					AddToSeqQ(anim<AnimStarSpin>(), null, ctxt);
					AddToSeqQ(anim<AnimHidePiecesNormal>(), null, ctxt);
				}
				fallThenIdle(ctxt);
				rewardStars(stars, ctxt);
			} else {
				// a lone star or a stone does nothing
				m_isBusy = false;
			}
			break;
		}
	}
	
	private void fallThenIdle(CBContext ctxt)
	{
		// Passes null, so the fall gets a fresh context rather than the tap's.
		AddToSeqQ(anim<AnimPieceFall>(), OnActionDone, null);
	}
	
	private void OnActionDone(CBContext ctxt)
	{
		m_data.fillGapsInBottom();
		updateHUD();
		m_isBusy = false;
		// The round check keeps an action that finishes after the round ended from ending it
		// again.
		if (m_isRoundRunning && !m_data.hasMoves()) {
			endRound(false);
		}
	}
	
	private void showScore(int score, CBContext ctxt)
	{
		// Replaces extraParams with a new table; rewardStars relies on this running first, because
		// it adds keys to that same table.
		ctxt.extraParams = iTween.Hash("score", score);
		AddToParallelQ(anim<AnimScorePlus>(), null, ctxt);
	}
	
	/// <summary>
	/// Scores cleared stars and plays what goes with them: score, combo, effects and their melody.
	/// </summary>
	private void rewardStars(ArrayList stars, CBContext ctxt)
	{
		showScore(m_score.submitNumberOfPiecesErased(stars.Count), ctxt);
		// A combo of two or more also plays the combo animation and the sun's surprise.
		if (m_score.getCurrentCombo() > 1) {
			AddToParallelQ(anim<AnimCombo>(), null, ctxt);
			theSun.PlaySurprise();
		}
		// Positions are copied now, before the queued hide and fall move the stars.
		ctxt.positions = new Vector3[stars.Count];
		for (int i = 0; i < stars.Count; i++) {
			ctxt.positions[i] = ((GameObject)stars[i]).transform.position;
		}
		AddToParallelQ(anim<AnimMagicEffect>(), null, ctxt);
		AddToParallelQ(anim<AnimMusic>(), null, ctxt);
		
		ArrayList keys = new ArrayList();
		if (GameDefines.StarMelodyMode == MelodyMode.MelodyRandom) {
			foreach (GameObject star in stars) {
				// Random.Range with ints excludes the maximum, so each key is 0 to 8.
				keys.Add(Random.Range(0, 9));
			}
		} else {
			StarPartitioner.partitionIntoLists(stars, new ArrayList(), keys);
		}
		ctxt.extraParams["keys"] = keys;
		// iSFXMgrSelector 0 queues the composer animation; any other value plays the batch at
		// once.
		if (m_config.iSFXMgrSelector == 0) {
			AddToParallelQ(anim<AnimMelodyComposer>(), null, ctxt);
		} else {
			MelodyComposer.getInstance().PlaySFXBatch(keys);
		}
		if (m_config.bRefill) {
			musicVisualizer.AddMusicSeq(keys);
		}
	}
	
	// constellation mode
	
	/// <summary>
	/// A stroke draws over same-colour stars; when it is lifted, a level checks the drawing and free
	/// play clears the traced stars. The erase tool removes a traced star with a tap.
	/// </summary>
	private void updateConstellationInput()
	{
		// down is a press starting this frame; held is a press still on, so a stroke ends on the
		// first frame held is false.
		bool down = Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began);
		bool held = Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled);
		ConstVertex2D hit = InputHelper.getHitPosition();
		
		if (CMState == ConstellationModeState.CM_Erase) {
			// Erasing acts on a press only; a removed star adds one to the erase count and can
			// complete the level.
			if (down && hit != null && m_tracker.OnHandleVertexRemoval(hit.x, hit.y)) {
				hudControl.SetEraseCountValue(m_score.submitConstEraseCount(1));
				checkConstMatch();
			}
			return;
		}
		// The clear tool takes no input while the confirm menu is shown.
		if (CMState != ConstellationModeState.CM_Draw) {
			return;
		}
		if (down) {
			m_isStroking = true;
			m_strokeDrawn = false;
		}
		// The tracker is called at the start of a stroke and then only when the hit cell changes,
		// so holding over one star does not repeat it.
		if (hit != null && (down || hit.x != m_lastHitX || hit.y != m_lastHitY)) {
			bool drawn = down ? m_tracker.OnStarTouchStart(hit.x, hit.y) : m_tracker.OnStarTouchMoved(hit.x, hit.y);
			m_strokeDrawn = m_strokeDrawn || drawn;
			m_lastHitX = hit.x;
			m_lastHitY = hit.y;
		}
		if (!held && m_isStroking) {
			m_isStroking = false;
			// Resetting only x is enough to make the next hit differ from the last cell.
			m_lastHitX = -1;
			if (m_strokeDrawn) {
				hudControl.SetDrawCountValue(m_score.submitConstDrawCount(1));
			}
			// Free play clears the traced stars on every lift; a level checks its match only if
			// the stroke drew.
			if (m_config.bIsConstellationFreeMode) {
				clearTracedStars();
			} else if (m_strokeDrawn) {
				checkConstMatch();
			}
		}
	}
	
	private void checkConstMatch()
	{
		// An empty drawing never matches.
		if (m_tracker.getStars().Count > 0 && m_constLevelMgr.compareTemplateMatrix(m_tracker.getTemplateMatrix())) {
			m_isBusy = true;
			AddToSeqQ(anim<AnimConstLevelComplete>());
		}
	}
	
	// free play: a traced path of two or more stars is cleared like a group
	private void clearTracedStars()
	{
		// Copied because clearDrawing empties the tracker's list.
		ArrayList stars = new ArrayList(m_tracker.getStars());
		clearDrawing();
		// Fewer than two stars: the drawing is cleared and nothing is scored.
		if (stars.Count < 2) {
			return;
		}
		CBContext ctxt = newContext();
		ctxt.targets = (GameObject[])stars.ToArray(typeof(GameObject));
		// The last traced star gives the target and its position.
		ctxt.target = ctxt.targets[ctxt.targets.Length - 1];
		ctxt.position = ctxt.target.transform.position;
		m_isBusy = true;
		AddToSeqQ(anim<AnimHidePiecesGeneric>(), null, ctxt);
		fallThenIdle(ctxt);
		rewardStars(stars, ctxt);
	}
	
	private void clearDrawing()
	{
		m_tracker.StarUnHighlightAll();
		m_tracker.OnClearAll();
		m_isStroking = false;
	}
	
	public void SetConstLevelClear()
	{
		m_isRoundRunning = false;
		pauseTime();
	}
	
	public void FinishConstLevel()
	{
		m_tracker.FadeEdges();
		AddToParallelQ(anim<AnimStatBoard2>());
	}
	
	public void showConstellationLevelFinishDialog()
	{
		guiDialog.showDialog2Btn(new Vector3(0f, 1.1f, -3f), "Level Clear", "Levels", gameObject, "OnConstLevelSelect", "Menu", gameObject, "OnMainMenu");
		StartCoroutine(GameCenterScoreTool.UpdateGameCenterScores(0.1f));
	}
	
	// sent by the tool buttons with the state's number
	private void OnConstStateButton(string state)
	{
		// The button's string must be a number, or int.Parse throws a FormatException.
		changeConstState(int.Parse(state));
	}
	
	private void changeConstState(int state)
	{
		// Entering clear shows the confirm menu and leaving it hides it; CMState itself is not set
		// here.
		if (state == (int)ConstellationModeState.CM_Clear) {
			hudControl.ShowConstellationConfirmMenu(true);
		} else if (CMState == ConstellationModeState.CM_Clear) {
			hudControl.ShowConstellationConfirmMenu(false);
		}
		CBContext ctxt = newContext();
		ctxt.extraParams = iTween.Hash("targetstate", state);
		AddToParallelQ(anim<AnimConstStateChange>(), null, ctxt);
	}
	
	private void OnConstClearConfirm()
	{
		// Confirming wipes the drawing, then returns to the draw tool.
		clearDrawing();
		changeConstState((int)ConstellationModeState.CM_Draw);
	}
	
	private void OnConstClearCancel()
	{
		changeConstState((int)ConstellationModeState.CM_Draw);
	}
	
	// menus
	
	public bool getIsInMenu()
	{
		return m_isInMenu;
	}
	
	public void setIsInMenu(bool isInMenu)
	{
		m_isInMenu = isInMenu;
	}
	
	public void SetCurrentMenuObj(GameObject menu)
	{
		m_currentMenu = menu;
	}
	
	private void OnMenuButton()
	{
		toggleMenu(inGameMenu);
	}
	
	private void OnShareButton()
	{
		toggleMenu(shareMenu);
	}
	
	/// <summary>
	/// Opens the menu, or closes the one that is open. Time stands still while a menu is open.
	/// </summary>
	private void toggleMenu(GameObject menu)
	{
		if (MenuLock) {
			return;
		}
		// Opening uses the given menu; closing uses m_currentMenu, so either button closes
		// whichever menu is open.
		bool forward = !m_isInMenu;
		CBContext ctxt = newContext();
		ctxt.extraParams = iTween.Hash("menu", forward ? menu : m_currentMenu, "forward", forward, "screenshotloader", screenshotLoader);
		if (forward) {
			// Time pauses only on opening; OnMenuShown asks to resume afterwards, which resumeTime
			// ignores while a menu is open.
			pauseTime();
		}
		AddToParallelQ(anim<AnimMenuShow>(), OnMenuShown, ctxt);
	}
	
	private void OnMenuShown(CBContext ctxt)
	{
		// Time stays paused while a gravity ball is in effect.
		if (!AnimGravityBall.GravityBallInEffect) {
			resumeTime();
		}
	}
	
	private void OnFacebookShare()
	{
		share(anim<AnimFacebookShare>());
	}
	
	private void OnTwitterShare()
	{
		share(anim<AnimTwitterShare>());
	}
	
	private void share(AsyncAnim shareAnim)
	{
		if (MenuLock) {
			return;
		}
		CBContext ctxt = newContext();
		// The message is read from the input when the share starts.
		ctxt.extraParams = iTween.Hash("screenshotloader", screenshotLoader, "message", shareMessageInput.text);
		AddToParallelQ(shareAnim, null, ctxt);
	}
	
	private void OnRetry()
	{
		Application.LoadLevel("loading");
	}
	
	private void OnMainMenu()
	{
		Application.LoadLevel("mainmenu");
	}
	
	private void OnConstLevelSelect()
	{
		Application.LoadLevel("ConstellationLevelSelect");
	}
}
