/*
 * Maps an animation name to a component on the given object, reusing an existing one or adding it;
 * only "CountDown" is recognised, and any other name logs and returns null.
 */
using System;
using UnityEngine;

public class AnimationFactory : MonoBehaviour
{
    public static AsyncAnim GetAnimationByName(string name, GameObject obj)
    {
        AsyncAnim anim = null;
        if (name.CompareTo("CountDown") == 0)
        {
             anim = (AnimCountDown) obj.GetComponent(typeof(AnimCountDown));
             if (null == anim)
                 anim = (AnimCountDown)obj.AddComponent(typeof(AnimCountDown));
        }
        else
        {
            Logger.Log("Animation Not Found!");
        }
        return anim;
    }
}
