/*
 * Plays the end-of-round stats board: it spawns the board prefab, reveals each named child in turn
 * and counts its value up from zero, choosing rows by the level config. A tap during the sequence
 * sets isSkip, which drops the optional pauses and makes each count jump to its final value. After
 * "Continue" flashes the callback fires, then the routine waits for a fresh tap outside menus,
 * destroys the board and either advances the level or shows game over.
 */
using UnityEngine;
using System.Collections;


public class AnimStatBoard : AsyncAnim {
	
    public GameObject statBoardProto;
    /// <summary>
    /// Shared by AnimRoutine, checkClick and showValCountAnimation; it is reset at the start of
    /// each run and only ever set to true after that.
    /// </summary>
    bool isSkip = false;

    /// <summary>
    /// Grows the object from near zero with an elastic ease over 0.9 s but waits only 0.8 s, so the
    /// next step starts just before the tween settles.
    /// </summary>
    IEnumerator ScaleUpAnimation(GameObject obj)
    {
        iTween.ScaleFrom(obj, iTween.Hash("scale", new Vector3(0.01f,0.01f,0.01f), "time",0.9f, "easetype",iTween.EaseType.easeOutElastic));
        yield return new WaitForSeconds(0.8f);
    }

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
        isSkip = false;
        GameObject board = (GameObject)Instantiate(statBoardProto, new Vector3(0.0f,2.39f,-2.0f), Quaternion.identity);
        ScoreManager scoremgr = ctxt.levelLogic.getScoreManager();

        iTween.ScaleTo(board, iTween.Hash("y",1.0f,"time",1.0f));
        // wait for the animation finishes
        if(!isSkip)
        yield return new WaitForSeconds(1.1f);

        // Input is sampled only on this frame, so a tap counts toward skipping only when it lands
        // on a frame where checkClick or a count loop runs.
        checkClick();

        GameObject comboobj = showTextObj(board, "Combo",0.8f);
        yield return StartCoroutine(ScaleUpAnimation(comboobj));
        if (!isSkip)
            yield return new WaitForSeconds(0.8f);

        checkClick();

        GameObject comboval = showTextObj(board, "Combo Value", 0.0f);
        yield return StartCoroutine(showValCountAnimation(comboval, scoremgr.getTotalCombo(),0.7f));

        GameObject maxcomboobj = showTextObj(board, "MaxCombo", 0.8f);
        yield return StartCoroutine(ScaleUpAnimation(maxcomboobj));
        if (!isSkip)
            yield return new WaitForSeconds(0.8f);

        checkClick();

        GameObject maxcomboval = showTextObj(board, "MaxCombo Value", 0.0f);
        yield return StartCoroutine(showValCountAnimation(maxcomboval, scoremgr.getMaxCombo(), 0.7f));

        checkClick();

        GameObject starssaved = showTextObj(board, "Stars Saved", 0.8f);
        if (!isSkip)
            yield return new WaitForSeconds(0.8f);

        checkClick();

        GameObject starsavedval = showTextObj(board, "Stars Saved Value", 0.0f);
        yield return StartCoroutine(showValCountAnimation(starsavedval, scoremgr.getStarSaved(), 0.7f));

        LevelConfig cfg = ctxt.levelLogic.getCurrentConfig();
        // Levels without refill show stars lost and completion; refill levels show the round's max
        // piece hit value under LongestTunes instead.
        if (!cfg.bRefill)
        {
            GameObject starslost = showTextObj(board, "Stars Lost", 0.8f);
            if (!isSkip)
                yield return new WaitForSeconds(0.8f);
            checkClick();

            GameObject starlostval = showTextObj(board, "Stars Lost Value", 0.0f);
            yield return StartCoroutine(showValCountAnimation(starlostval, ctxt.data.getNormalCount() - scoremgr.getStarSaved(), 0.7f));

            GameObject lvlcompletion = showTextObj(board, "Completion", 0.8f);
            yield return StartCoroutine(ScaleUpAnimation(lvlcompletion));
            GameObject lvlcompletionVal = showTextObj(board, "Completion Value", 0.8f);
            // The percentage is truncated, e.g. 7 saved out of 9 gives 77.
            int completeness = (int)((float)scoremgr.getStarSaved() * 100.0f / (float)ctxt.data.getNormalCount());
            yield return StartCoroutine(showValCountAnimation(lvlcompletionVal, completeness, 0.7f, true));
        }
        else
        {
            GameObject longesttunes = showTextObj(board, "LongestTunes", 0.8f);
            GameObject longesttunesval = showTextObj(board, "LongestTunes Value", 0.8f);
            yield return StartCoroutine(showValCountAnimation(longesttunesval, scoremgr.getRoundMaxPieceHit(), 0.7f));

        }

        if (cfg.bGenClouds)
        {
            GameObject cloudobj = showTextObj(board, "Cloud", 0.8f);
            if (!isSkip)
                yield return new WaitForSeconds(0.8f);
            checkClick();
            GameObject cloudval = showTextObj(board, "Cloud Value", 0.0f);
            yield return StartCoroutine(showValCountAnimation(cloudval, scoremgr.getCloudsGot(), 0.7f));
        }

        if (cfg.bGenStones)
        {
            GameObject stoneobj = showTextObj(board, "Stone", 0.8f);
            if (!isSkip)
                yield return new WaitForSeconds(0.8f);
            checkClick();

            GameObject stoneval = showTextObj(board, "Stone Value", 0.0f);
            yield return StartCoroutine(showValCountAnimation(stoneval, scoremgr.getStonesBroken(), 0.7f));
        }
        GameObject scoreobj = showTextObj(board, "Score", 0.8f);
        if (!isSkip)
            yield return new WaitForSeconds(0.8f);

        checkClick();

        GameObject scoreval = showTextObj(board, "Score Value", 0.0f);
        yield return StartCoroutine(showValCountAnimation(scoreval, scoremgr.getRoundScore(), 1.0f));
        Logger.Log("roundscore " + scoremgr.getRoundScore().ToString());
        Logger.Log("totalscore" + scoremgr.getCurrentScore().ToString());
        if(!isSkip)
        yield return new WaitForSeconds(0.8f);
        checkClick();

        GameObject continueobj = showTextObj(board, "Continue",0.0f);
        AlphaAnimator.getAnimatorComponent(continueobj).flash(2.0f);
        yield return new WaitForSeconds(0.8f);
        // The callback runs once Continue is showing and before the tap wait, so the caller
        // resumes while the board is still up.
        if (cb != null)
            cb(ctxt);




        bool  click = false;

        while (!click)
        {
            // Taps are not read while getIsInMenu is true, so they cannot dismiss the board.
            if (!ctxt.levelLogic.getIsInMenu())
            {
                click = ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0));
            }
            yield return 0;
        }
        Destroy(board);
        
        // Passing the round moves to the next level; failing opens the game-over dialog.
        if(ctxt.levelLogic.getScoreManager().isRoundPassed())
            ctxt.levelLogic.GoNextLevel();
        else
            ctxt.levelLogic.showGameOverDialog();
	}

    /// <summary>
    /// Finds the named child of the board, so each name must exist there, or Find returns null and
    /// the .gameObject access throws; a positive time fades the child in, otherwise it is shown at
    /// once.
    /// </summary>
    GameObject showTextObj(GameObject board, string objname, float fadeInTime)
    {
        GameObject textobj = board.transform.Find(objname).gameObject;
        AlphaAnimator.showEx(textobj);

        if (fadeInTime > 0.0f)
        {
            AlphaAnimator.getAnimatorComponent(textobj).fadeIn(fadeInTime);
        }
        else
        {
            AlphaAnimator.showEx(textobj);
        }
        return textobj;
    }

    void checkClick()
    {
        bool click = ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0));
        if (click)
            isSkip = true;
    } 

    /// <summary>
    /// Counts the label up in ten steps of ceil(number/10), clamped to number, sleeping duration/10
    /// between them; e.g. 23 gives 3, 6, ..., 21, 23 with 0.07 s waits. A tap, or isSkip already
    /// set, ends the loop, and the final value (with % if asked) is always written, so zero or
    /// negative numbers show directly.
    /// </summary>
    IEnumerator showValCountAnimation(GameObject textobj, int number, float duration, bool isPercent=false)
    {
        int loop = 10;
        float sleeptime = duration / (float)loop;
        int step = (number+loop-1) / loop;
        Logger.Log("sleeptime is " + sleeptime.ToString());

        tk2dTextMesh valuetext = textobj.GetComponent<tk2dTextMesh>();
        for (int i = 0; i < number&&!isSkip;)
        {
            i+=step;
            if(i>number)i=number;
            valuetext.text = i.ToString();
            if (isPercent)
            {
                valuetext.text += "%";
            }
            valuetext.Commit();
            bool click = ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0));
            if (click)
            {
                isSkip = true;
                break;
            }

            yield return new WaitForSeconds(sleeptime);
        }
        valuetext.text = number.ToString();
        if (isPercent)
        {
            valuetext.text += "%";
        }
        valuetext.Commit();
    }
    
}
