/*
 * Connects a settings screen to GameSettings with Unity SendMessage. In Start it sends the stored
 * tutorial, vibration, difficulty and animation-speed values to their receiver objects. For
 * difficulty and speed, it also sends a Hashtable naming this object and a callback so the
 * receiver can report changes back. Unassigned receivers are skipped, and unhandled message names
 * are ignored.
 */
using System;
using System.Collections;
using GameData;
using UnityEngine;

public class GameSettingMasterController : MonoBehaviour
{
    public GameObject tutorialReceiver;
    public string tutorialSetMessageName;

    public GameObject vibrationReceiver;
    public string vibrationSetMessageName;

    public GameObject difficultyReceiver;
    public string difficultySetMessageName;
    public string difficultyRegCallBackEvent;

    public GameObject animationReceiver;
    public string animationSetMessageName;
    public string animationRegCallBackEvent;

    /// <summary>
    /// Array order must match difficultyHash. The stored index picks the label that is sent, and
    /// the label that comes back maps to the same index.
    /// </summary>
    private string[] difficultyStrs = {"easy", "medium", "hard"};
    private Hashtable difficultyHash = iTween.Hash("easy", 0, "medium", 1, "hard", 2);

    private string[] animationStrs = {"slow", "fast"};
    private Hashtable animationHash = iTween.Hash("slow", 0, "fast", 1);

    void Start()
    {
        if (tutorialReceiver != null)
        {
            tutorialReceiver.SendMessage(tutorialSetMessageName, GameSettings.GetTutorialAllEnable(), SendMessageOptions.DontRequireReceiver);
        }

        if (vibrationReceiver != null)
        {
            vibrationReceiver.SendMessage(vibrationSetMessageName, GameSettings.GetEnableVibrate(), SendMessageOptions.DontRequireReceiver);
        }
        
        if (difficultyReceiver != null)
        {
            string label = difficultyStrs[GameSettings.GetDifficulty()];
            difficultyReceiver.SendMessage(difficultySetMessageName, label, SendMessageOptions.DontRequireReceiver);
            // These Hashtable keys match the ones read by UIPopListProxy and UISliderValueSetter.
            difficultyReceiver.SendMessage(difficultyRegCallBackEvent, iTween.Hash("ReceiverObject", this.gameObject, "CallbackFunctionName", "OnDifficultyChange"), SendMessageOptions.DontRequireReceiver);
        }

        if (animationReceiver != null)
        {
            // GameSpeed indexes the label array directly, so only 0 or 1 are valid.
            string label = animationStrs[GameSettings.GameSpeed];
            animationReceiver.SendMessage(animationSetMessageName, label, SendMessageOptions.DontRequireReceiver);
            animationReceiver.SendMessage(animationRegCallBackEvent, iTween.Hash("ReceiverObject", this.gameObject, "CallbackFunctionName", "OnAnimationSpeedChange"), SendMessageOptions.DontRequireReceiver);
        }
    }
    
    void Update()
    {
    }

    public void ToggleTutorial()
    {
        if (GameSettings.GetTutorialAllEnable())
        {
            GameSettings.SetTutorialAllEnable(false);
        }
        else
        {
            GameSettings.SetTutorialAllEnable(true);
        }
    }

    public void ToggleVibration()
    {
        if (GameSettings.GetEnableVibrate())
        {
            GameSettings.setEnableVibrate(false);
        }
        else
        {
            GameSettings.setEnableVibrate(true);
        }
    }
    
    public void OnDifficultyChange(string selection)
    {
        // Trim strips padding from the label, so " medium " maps to 1. A label not in the table
        // returns null, and unboxing null throws.
        int diff = (int) difficultyHash[selection.Trim()];
        GameSettings.SetDifficulty(diff);
    }
    
    public void OnAnimationSpeedChange(string selection)
    {
        int speed = (int) animationHash[selection.Trim()];
        GameSettings.GameSpeed = speed;
    }
}
