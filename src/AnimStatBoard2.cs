/*
 * Plays the constellation level's result board: title, round time, erase and draw counts, then a 0
 * to 5 star ranking built from the vertex count and level difficulty. It follows the same reveal
 * pattern as the round stats board, where a tap sets isSkip to cut optional pauses and finish
 * counts at once. The ranking is added to GameSettings.TotalStarGained as soon as it is shown.
 * After Continue flashes the callback fires, and a later tap outside menus plays the tap sound,
 * destroys the board and opens the constellation finish dialog.
 */
using System;
using UnityEngine;
using System.Collections;

public class AnimStatBoard2 : AsyncAnim
{

    public GameObject statBoardProto;
    /// <summary>
    /// Reset at the start of each AnimRoutine and set by checkClick or by a tap during a count.
    /// </summary>
    bool isSkip = false;
    public AudioClip m_tapSound = null;

    IEnumerator ScaleUpAnimation(GameObject obj)
    {
        iTween.ScaleFrom(obj, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.9f, "easetype", iTween.EaseType.easeOutElastic));
        yield return new WaitForSeconds(0.8f);
    }

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
        isSkip = false;
        GameObject board = (GameObject)Instantiate(statBoardProto, new Vector3(0.0f, 2.39f, -2.0f), Quaternion.identity);
        ScoreManager scoremgr = ctxt.levelLogic.getScoreManager();
        // Supplies the vertex list and difficulty used for the ranking.
        ConstellationLevelManager constLevelMgr = ctxt.levelLogic.getConstLevelManager();

        iTween.ScaleTo(board, iTween.Hash("y", 1.0f, "time", 1.0f));


        // wait for the animation finishes
        if (!isSkip)
            yield return new WaitForSeconds(1.1f);

        checkClick();

        GameObject titleobj = showTextObj(board, "Title", 0.8f);
        iTween.ScaleFrom(titleobj, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.9f, "easetype", iTween.EaseType.easeOutElastic));
        // The title and time reveals wait unconditionally, so a tap cannot shorten them.
        yield return new WaitForSeconds(0.8f);
        GameObject timeobj = showTextObj(board, "Time", 0.8f);
        yield return StartCoroutine(ScaleUpAnimation(timeobj));

        if (!isSkip)
            yield return new WaitForSeconds(0.8f);
        checkClick();

        Hashtable timetbl = scoremgr.getRoundTime();
        // getRoundTime pads minutes and seconds to two digits, so 65 s shows as "01:05".
        string timestr = timetbl["min"] + ":" + timetbl["sec"];
        GameObject timeval = showTextObj(board, "Time Value", 0.8f, timestr);
        yield return new WaitForSeconds(0.8f);

        GameObject eraseobj = showTextObj(board, "Erase", 0.8f);

        yield return StartCoroutine(ScaleUpAnimation(eraseobj));
        if (!isSkip)
            yield return new WaitForSeconds(0.8f);

        checkClick();

        GameObject eraseval = showTextObj(board, "Erase Value", 0.0f);
        yield return StartCoroutine(showValCountAnimation(eraseval, scoremgr.getConstEraseCount(), 0.7f));
        checkClick();


        GameObject drawobj = showTextObj(board, "Draw", 0.8f);
        yield return StartCoroutine(ScaleUpAnimation(drawobj));
        if (!isSkip)
            yield return new WaitForSeconds(0.8f);
        checkClick();

        GameObject drawval = showTextObj(board, "Draw Value", 0.0f);
        yield return StartCoroutine(showValCountAnimation(drawval, scoremgr.getConstDrawCount(),0.7f));



        LevelConfig cfg = ctxt.levelLogic.getCurrentConfig();
        GameObject scoreobj = showTextObj(board, "Score", 0.8f);
        if (!isSkip)
            yield return new WaitForSeconds(0.8f);

        checkClick();
        float ranking = scoremgr.getConstRanking(constLevelMgr.getVertexList().Count, constLevelMgr.getLevelDifficulty(constLevelMgr.getCurrentLoadedLevelIdx()));
        showRankingStars(board, ranking);
        float currentTotal = GameSettings.TotalStarGained;
        // Each run of this board adds its ranking to the running total.
        GameSettings.TotalStarGained = currentTotal + ranking;

        if (!isSkip)
            yield return new WaitForSeconds(0.8f);
        checkClick();

        GameObject continueobj = showTextObj(board, "Continue", 0.0f);
        AlphaAnimator.getAnimatorComponent(continueobj).flash(2.0f);
        yield return new WaitForSeconds(0.8f);
        // The callback fires before the dismiss tap, while the board is still visible.
        if (cb != null)
            cb(ctxt);



        bool click = false;
        // Yielding before reading input means a tap on the same frame as the callback is not taken
        // as the dismiss tap.
        while (!click)
        {
            yield return 0;
            if (!ctxt.levelLogic.getIsInMenu())
            {
                click = ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0));
            }
        }
        NGUITools.PlaySound(m_tapSound);
        Destroy(board);
        ctxt.levelLogic.showConstellationLevelFinishDialog();



	}

    /// <summary>
    /// When text is given it is written to the child's tk2dTextMesh before showing, as for the time
    /// string; other rows keep their prefab text until counted.
    /// </summary>
    GameObject showTextObj(GameObject board, string objname, float fadeInTime, string text = null)
    {
        GameObject textobj = board.transform.Find(objname).gameObject;
        if (text != null)
        {
            tk2dTextMesh textMesh = textobj.GetComponent<tk2dTextMesh>();
            textMesh.text = text;
            textMesh.Commit();
        }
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
    /// Fills the five littlestar children from a rank clamped to 0 to 5. With a fraction of 0.3 or
    /// less, the first floor(rank) stars fade in, e.g. 3.2 lights littlestar1 to 3. Above 0.3,
    /// littlestar1 switches to the half sprite and the floor(rank) stars after it fade in, e.g. 3.6
    /// gives a half first star plus littlestar2 to 4.
    /// </summary>
    void showRankingStars(GameObject board, float rank)
    {
        const int totalStarNum = 5;
        rank = Mathf.Clamp(rank, 0.0f, 5.0f);
        Transform starsParent = board.transform.Find("littlestars");

        GameObject[] stars = new GameObject[totalStarNum];
        for (int i = 0; i < totalStarNum; i++)
        {
            // Children must be named littlestar1 to littlestar5, matching totalStarNum.
            stars[i] = starsParent.transform.Find("littlestar" + (i+1).ToString()).gameObject;
        }
        int numFullStars = Mathf.FloorToInt(rank);
        float remainingStar = rank-numFullStars;
        if (remainingStar > 0.3f)
        {
            for (int i = numFullStars; i > 0; i--)
            {
                AlphaAnimator.getAnimatorComponent(stars[i]).fadeIn(0.5f);
            }
            tk2dSprite halfStar = stars[0].GetComponent<tk2dSprite>();
            halfStar.spriteId = halfStar.GetSpriteIdByName("littlestarhalf");
            AlphaAnimator.getAnimatorComponent(stars[0]).fadeIn(0.5f);  
        }
        else
        {
            for (int i = numFullStars-1; i >= 0; i--)
            {
                AlphaAnimator.getAnimatorComponent(stars[i]).fadeIn(0.5f);
            }
 
        }

    }

    /// <summary>
    /// Same count-up as the round stats board without the percent option: ten steps of
    /// ceil(number/10), e.g. 15 shows 2, 4, ..., 14, 15 at duration/10 apart, and a tap ends it on
    /// the final value.
    /// </summary>
    IEnumerator showValCountAnimation(GameObject textobj, int number, float duration)
    {
        int loop = 10;
        float sleeptime = duration / (float)loop;
        int step = (number + loop - 1) / loop;
        Logger.Log("sleeptime is " + sleeptime.ToString());

        tk2dTextMesh valuetext = textobj.GetComponent<tk2dTextMesh>();
        for (int i = 0; i < number && !isSkip; )
        {
            i += step;
            if (i > number) i = number;
            valuetext.text = i.ToString();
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
        valuetext.Commit();
    }



}
