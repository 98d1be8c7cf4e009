/*
 * Drives the in-game HUD. SetLevelConfig chooses which panels stay visible for a level, while the
 * other methods push values into text meshes, the star power bar, the level numeral and a TimeBar
 * component on timeBarObj. Time starts paused in Start. In non-free constellation levels,
 * bTimeFreeze set by SetLevelConfig turns later ResumeTime calls into no-ops. The confirm buttons
 * are shown with forward tweens and hidden by a coroutine that reverses the tweens before
 * deactivating them, so showing them cancels any pending hide.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine; 
using PreviewLabs; 

public class HUDControl : MonoBehaviour {

    public GameObject musicVisualizerPanel;
    public UILabel drawCountTxt; 
    public UILabel eraseCountTxt; 
    
    public GameObject socialButtons;
    public GameObject[] YNCButtons; 
    public GameObject[] ThumbnailObjs;
    public GameObject ConstellationGUIObj; 
    public GameObject HudBottomObj; 
    public GameObject timeBarObj;
    public GameObject score1PObj;
    public GameObject levelObj;
    public GameObject starPowerObj;
    public GameObject dayValueObj;
    public GameObject RootTimeObj;
    public GameObject RootZodiacCalObj;
    private bool bTimeFreeze = false; 
    
    public void SetDrawCountValue(int val)
    {
        // Shown as a multiplier, so 5 becomes " x 5".
        drawCountTxt.text = " x " + val.ToString(); 
    }
    
    public void SetEraseCountValue(int val)
    {
        eraseCountTxt.text =" x " + val.ToString(); 
    }

    public void SetConstellationLevelNum(int level)
    {
        UpdateLevel(level);
    }
        
    
    public void ShowConstellationConfirmMenu(bool isshow)
    {
        if(isshow)
        {
            // A hide still waiting would otherwise deactivate the buttons shown here.
            StopAllCoroutines();
            foreach(GameObject btn in YNCButtons)
            {
                NGUITools.SetActive(btn, true);
                
                UITweener[] mTweens = btn.GetComponentsInChildren<UITweener>();
                foreach(UITweener buttontween in mTweens)
                {
                    // Forward playback animates the buttons in.
                    buttontween.Play(true);
                }
            }
        }
        else
        {
            StartCoroutine(hideConfirmMenuRoutine()); 
        }
    }
    
    /// <summary>
    /// Reverses every button tween and waits 1.3 seconds for them to run before deactivating the
    /// buttons. Calling ShowConstellationConfirmMenu(true) during the wait stops the coroutine
    /// before that last step.
    /// </summary>
    private IEnumerator hideConfirmMenuRoutine()
    {
         foreach(GameObject obj in YNCButtons)
            {
                UITweener[] mTweens = obj.GetComponentsInChildren<UITweener>();
                foreach(UITweener buttontween in mTweens)
                {
                    buttontween.Play(false);
                }
            }
        yield return new WaitForSeconds(1.3f); 
        foreach(GameObject obj in YNCButtons)
        {
            NGUITools.SetActive(obj,false);
        }
        yield return 0;         
    }
    
    /// <summary>
    /// Constellation levels hide the visualizer and zodiac calendar, and non-free ones also hide
    /// time and star power and freeze the clock. Other levels show time and hide the constellation
    /// and thumbnail objects, keeping the visualizer only when bRefill is set.
    /// </summary>
    public void SetLevelConfig(LevelConfig cfg)
    {
        
        // set part constellation mode
        if(cfg.bIsConstellationMode)
        {
            
            NGUITools.SetActive(musicVisualizerPanel, false); 
            
            SwitchZodiacCalendar(false);        
            if(!cfg.bIsConstellationFreeMode)
            {
                SwitchTimeDisplay(false); 
                Logger.Log("swtichoff starpower");
                SwitchStarPowerDisplay(false); 
                // Set before PauseTime so ResumeTime cannot restart the clock until a later config
                // clears the flag.
                bTimeFreeze = true;
                PauseTime();
            }
            else
            {
                SwitchTimeDisplay(true); 
                bTimeFreeze = false;
                foreach(GameObject obj in ThumbnailObjs)
                {
                    NGUITools.SetActive(obj, false);
                }
            }
            zodiacTime = ZodiacSigns.Length;
            Logger.Log("ZodiacTime is " + zodiacTime.ToString());
        }
        else
        {
            SwitchTimeDisplay(true); 
            SwitchZodiacCalendar(false);            
            NGUITools.SetActive(ConstellationGUIObj, false); 
            foreach(GameObject obj in ThumbnailObjs)
            {
                NGUITools.SetActive(obj, false);
            }
            bTimeFreeze = false;
            if(!cfg.bRefill)
            {
                NGUITools.SetActive(musicVisualizerPanel, false); 
            }
        }
       
    }

    // set global component 
    public void SwitchTimeDisplay(bool isEnable)
    {
        // Enabling sets active on RootTimeObj itself, while disabling goes through
        // NGUITools.SetActive.
        if(isEnable)
        {
            RootTimeObj.active = true;
        }
        else
        {
            NGUITools.SetActive(RootTimeObj, false); 
        }
        
    }
    
    public void SwitchStarPowerDisplay(bool isEnable)
    {
        // Only the hide case is handled; passing true leaves the bar as it is.
        if(!isEnable)
        {
            NGUITools.SetActive(HudBottomObj, false); 
        }
    }
    
    public void SwitchZodiacCalendar(bool isEnable)
    {
        if(!isEnable)
        {
            NGUITools.SetActive(RootZodiacCalObj, false);
        }
    }
    
    public GameObject[] ZodiacSigns;
    private int zodiacTime;
    public int getZodiacTime()
    {
        return zodiacTime;
    }
    public void ZodiacDecreaseTime()
    {
    }
    public void ResetZodiacTime()
    {
        // Each sign needs a TweenColor component; reverse playback runs its colour tween back
        // toward the start.
        zodiacTime = ZodiacSigns.Length;
        foreach(GameObject sign in ZodiacSigns)
        {
            sign.GetComponent<TweenColor>().Play(false);
        }

    }
    
    public void PauseTime()
    {
        timeBarObj.GetComponent<TimeBar>().pause();
    }
    public void ResumeTime()
    {
        // Ignored while bTimeFreeze is set.
        if(!bTimeFreeze)
        {
            timeBarObj.GetComponent<TimeBar>().resume();
        }
    }
    public void ResetTime()
    {
        timeBarObj.GetComponent<TimeBar>().reset();
    }
    public void SetRoundTime(float secs)
    {
        timeBarObj.GetComponent<TimeBar>().setRoundTime(secs);
    }
    public void UpdateScore(int score)
    {
        score1PObj.GetComponent<tk2dTextMesh>().text = score.ToString();
        // Commit applies the new text to the mesh; without it the change does not show.
        score1PObj.GetComponent<tk2dTextMesh>().Commit();  
    }
    
    public void UpdateLevel(int level)
    {
        levelObj.GetComponent<RomanNum>().RomanVal = level;
    }
    public void UpdateStarPower(float scale)
    {
        // The scale value is passed on unchanged as the bar's fill percent.
        starPowerObj.GetComponent<StarPowerControl>().SetCurrBarPercent(scale);         
    }
    
    public void UpdateDayValue(int day)
    {        
        dayValueObj.GetComponent<tk2dTextMesh>().text = day.ToString();
        dayValueObj.GetComponent<tk2dTextMesh>().Commit(); 
    }
    
    public void ResetStarPower()
    {
        starPowerObj.GetComponent<StarPowerControl>().ResetBarScale(); 
    }

    public bool isTimeUp()
    {
        // True once the TimeBar reports that it has ended.
        return timeBarObj.GetComponent<TimeBar>().getIsEnd();         
    }
	void Start () 
    {
        // The clock runs only after ResumeTime, which SetLevelConfig's freeze can block.
        PauseTime(); 
	}
	
	
	void Update () 
    {
	
	}
}
