/*
 * Tracks the total score, the level and per-round statistics. Each submit method adds points to
 * both roundScore and currentScore, then checkLevelUp caps the total, raises the level and sends
 * RoundPassEvent once per round when the round's passing score is reached. newRound clears the
 * round statistics, advances the round and recomputes the passing score from mode, difficulty and
 * round. resetScore restarts everything. Round time grows only while the timer is on, and it feeds
 * the time display and the construction ranking.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour {

	
	private const int   comboThreshold = 3;
	private const int	scoreMultiplier = 10;
	private const int	specialMultiplier = 10;
    /// <summary>
    /// Three values per mode, read at m_mode*3 and the next two indices, so twelve values cover
    /// modes 0 to 3.
    /// </summary>
    private float[] PassingScoreValues = new float[] { 460, 580, 680, 460, 580, 760, 660, 970, 1080, 480, 560, 700};
	
	// Gameplay data
	private	int		currentScore = 0;
	private int		currentLevel = 1;
	private int		currentRound = 0;
	private int     roundScore = 0;
	private int		roundPassScore = 0;
	private int		roundMaxPieceHit = 0;
	private int		combo = 0;
	private int		maxCombo = 0;
	private int		totalCombo = 0;
	private int		starsRescued = 0;
	private int		starsLost = 0;
	private int 	cloudsGot = 0;
	private int 	stoneBroken = 0;
	private int 	nextLevelScore = 0;
	private int		constDrawCount = 0;
	private int		constEraseCount = 0;
    private bool roundPassSignaled = false;
	/// <summary>
	/// Set through setGameMode, and it must stay within 0 to 3 to index PassingScoreValues.
	/// </summary>
	private int	m_mode = 0;
	private float	roundTime = 0;
	private bool	isTimerOn = false;

    public void setGameMode(int mode) { m_mode = mode; }
    
	// Use this for initialization
	void Start () {
		resetScore();
		newRound();
	}
	
	public void TimerControl( bool on ) { isTimerOn = on; }
	
	// Update is called once per frame
	void Update () {
		if (isTimerOn)
			roundTime += Time.deltaTime;
	}
	
	public void resetScore(){
		currentLevel = 1;
		currentScore = 0;
		roundScore = 0;
		combo = 0;
		currentRound = 0;
		totalCombo = 0;
		maxCombo = 0;
		starsLost = 0;
		starsRescued = 0;
		cloudsGot = 0;
		stoneBroken = 0;
		constDrawCount = 0;
		constEraseCount = 0;
		roundTime = 0;
		roundMaxPieceHit = 0;

		// Level n is passed at n*2236 total points, so level 1 ends at 2236.
		nextLevelScore = currentLevel*2 *1118;
        // This uses round 0; Start then calls newRound, which makes it round 1 and recomputes the
        // score.
        setRoundPassingScore(currentRound);
		
	}
	
	private void setRoundPassingScore(int round)
	{
		int difficulty = GameSettings.GetDifficulty();
		int baseIdx = m_mode * 3;
		switch( difficulty )
		{
		case 0:
			// Difficulty 0 moves linearly from the first value to the second over rounds 0 to 30
			// and then holds; mode 0, round 15 gives (460+580)/2 = 520.
			roundPassScore = (int)Mathf.Lerp( PassingScoreValues[baseIdx], PassingScoreValues[baseIdx+1], Mathf.Clamp(round/30f, 0, 1) );
			break;
		case 1:
			roundPassScore = (int)Mathf.Lerp( PassingScoreValues[baseIdx+1], PassingScoreValues[baseIdx+2], Mathf.Clamp(round/30f, 0, 1) );
			break;
		case 2:
		default:
			// Difficulty 2 and any unknown value use the third value whatever the round.
			roundPassScore = (int)PassingScoreValues[baseIdx+2];
			break;
		}
		
			Logger.Log("Passing Score is now " + roundPassScore);
	}
	public void newRound()
	{
		combo = 0;
		roundScore = 0;
		totalCombo = 0;
		maxCombo = 0;
		starsLost = 0;
		starsRescued = 0;
		cloudsGot = 0;
		stoneBroken = 0;
		constDrawCount = 0;
		constEraseCount = 0;
		roundTime = 0;
		roundMaxPieceHit = 0;
		currentRound++;
		setRoundPassingScore(currentRound);
        // Reset here so checkLevelUp can send RoundPassEvent again in the new round.
        roundPassSignaled = false;
		Logger.Log("New Round!");
	}
	
	public bool isRoundPassed()
	{
		bool pass = false;
		
		Logger.Log("current round score is " + roundScore);
		if (roundScore>=roundPassScore)
		{	
			pass = true; 
		}
		
		return pass;
	}
	
	public float getRoundPassPercentage()
	{
		// Below the passing score it returns the fraction reached, as in 260/520 = 0.5. Otherwise
		// it returns 1, which also covers a passing score of 0.
		if (roundScore<roundPassScore)
			return (float)roundScore/roundPassScore;
		else
			return 1f;			
	}
	
	public int submitNumberOfCloudErased( int number )
	{
		cloudsGot+=number;
		
		int score = number*scoreMultiplier;
		
		roundScore +=score;
		currentScore +=score;
		
        checkLevelUp();

		return score;
	}
	
	public int submitNumberOfStonesBroken( int number )
	{
		stoneBroken +=number;
		
		int score = number*scoreMultiplier;
		
		roundScore +=score;
		currentScore +=score;
		
        checkLevelUp();

		return score;
	}

    private void checkLevelUp()
    {
        // Caps the total at 0 to 999999. The level rises by at most one step per call, even after
        // a large gain.
        currentScore = Mathf.Clamp(currentScore, 0, 999999);
        if (currentScore >= nextLevelScore)
		{
			currentLevel++;
			nextLevelScore = currentLevel*2*1118;
		}
	
        if (!roundPassSignaled && roundScore >= roundPassScore)
        {
            roundPassSignaled = true;
            // SendMessage calls RoundPassEvent on the components of this GameObject.
            SendMessage("RoundPassEvent");
        }
    }

	public int submitNumberOfPiecesErased( int number )
	{
		int score=0;
		
		if (number > roundMaxPieceHit)
			roundMaxPieceHit = number;
		
		if (number>=comboThreshold)
		{
			// Each combo step adds 25% of the base; 4 pieces at combo 2 give 4*10*(1+0.5) = 60.
			int scoreV = (int)((float)number*scoreMultiplier*(1+(combo*2.5f/scoreMultiplier)));
			
			score = scoreV;
			currentScore +=scoreV;
			roundScore +=scoreV;
		}	
		else
		{
			currentScore +=number*scoreMultiplier;
			roundScore +=number*scoreMultiplier;
			score = number*scoreMultiplier;
		}
		
		// combo rises only after scoring, so the first qualifying hit in a chain earns no bonus.
		if (number >= comboThreshold)
		{	combo++;
			totalCombo++;
		}
		else
			combo = 0;
			
		// Every erased piece counts as rescued, whether or not it was a combo hit.
		starsRescued+=number;
		if (combo>maxCombo)
			maxCombo = combo;
		
		checkLevelUp();
		
		return score;
	}
	
	public int submitConstDrawCount( int number )
	{
		constDrawCount += number;
		return constDrawCount;
	}
	
	public int submitConstEraseCount( int number )
	{
		constEraseCount += number;
		return constEraseCount;
	}
	
	
	public Hashtable getRoundTime()
	{
		// The cast comes before division, so whole seconds are used; 125.7 s gives 2 min 5 s,
		// shown as "02" and "05".
		var min = (int)roundTime/60;
		var sec = (int)roundTime%60;
		
		var minStr = (min>9)?min.ToString():("0"+min);
		var secStr = (sec>9)?sec.ToString():("0"+sec);
		
		return iTween.Hash("min", minStr, "sec", secStr);
	}
	
	public float getConstRanking(int numOfVertices, int totalStars)
	{
		// With 10 vertices, 5 draws, 2 erases, 3 stars and 90 s: base 30, erases 8, rank 23/30
		// scaled to 2.3, minus the time penalty 0.75 gives 1.55.
		var base_rank = 20+(float)numOfVertices;
		var num_of_erases = constDrawCount+constEraseCount*1.5f;
		var rank = (base_rank-num_of_erases+1f)/base_rank;
		rank = Mathf.Clamp(totalStars*rank, 0.5f, totalStars); 
		// Costs half a star per minute, capped at one star.
		var time_penalty_in_mins = Mathf.Clamp(0.5f*(roundTime/60f), 0, 1);
		rank -= time_penalty_in_mins; 
		// Adds one half step and then truncates to a multiple of 0.5, so 1.55 becomes 4.1 and ends
		// as 2.0, while 1.4 gives 3.8 and ends as 1.5.
		rank = (int)((rank+0.5f)/0.5f)*0.5f;
		Logger.Log("RANKING is " + rank);
		return rank;
	}
	
	public int getRoundMaxPieceHit()
	{ return roundMaxPieceHit; }
	
	public int getConstDrawCount()
	{ return constDrawCount; }
	
	public int getConstEraseCount()
	{ return constEraseCount; }
	
	public int getCurrentScore() {
		return currentScore;
	}

	public int getRoundScore() {
		return roundScore;
	}
	
	public int getCurrentLevel() {
		return currentLevel;
	}
	
	public int getCurrentCombo()
	{
		return combo;
	}

	public int getTotalCombo() {
		return totalCombo;
	}

	public int getMaxCombo() {
		return maxCombo;
	}

	public int getStarSaved() {
		return starsRescued;
	}

	public int getStarLost() {
		return starsLost;
	}
	
	public int getCloudsGot() {
		return cloudsGot;
	}
	
	public int getStonesBroken() {
		return stoneBroken;
	}
	
	public int getCurrentRound() {
		return currentRound;
	}
}
