/*
 * Floats the object up and down endlessly with iTween; each 5 second move starts after a random
 * 1.3 to 4.2 second delay.
 */
using System;
using UnityEngine;

public class HaloControl : MonoBehaviour {
    private int direction = -1;
    // Use this for initialization
    void Start ()
    {
        animate();
    }
	
    void animate() {
            // Flipping first makes the first move go up by 0.15.
            direction = -direction;
            iTween.MoveBy(gameObject, iTween.Hash("y", 0.15 * direction, "delay", UnityEngine.Random.Range(1.3f, 4.2f), "time", 5, "oncomplete", "animate", "oncompletetarget", gameObject));
    }
    void Update () {
	
    }
}
