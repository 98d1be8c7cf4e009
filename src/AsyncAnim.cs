using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
/// <summary>
/// Base class for coroutine animations. Subclasses override AnimRoutine and invoke cb with ctxt
/// when the caller may continue.
/// </summary>
public class AsyncAnim : MonoBehaviour {

    /// <summary>
    /// gets the component instance.
    /// </summary>
    /// <returns>The component instance.</returns>
    /// <param name="obj">Object.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T getComponentInstance<T>(GameObject obj) where T : AsyncAnim
    {
        T anim = (T)obj.GetComponent(typeof(T));
        if (null == anim)
            anim = (T)obj.AddComponent(typeof(T));
        return anim;
    }	

	/// <summary>
	/// The default routine yields one frame and never invokes the callback.
	/// </summary>
	public virtual IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt){ 
        yield return 0;
    }
}
