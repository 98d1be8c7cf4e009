/*
 * Stores two integer x/y pairs on a component, all starting at -1.
 */
using UnityEngine;

public class EdgeExtra : MonoBehaviour {
    
    public int x1 = -1;
    public int y1 = -1;
    public int x2 = -1;
    public int y2 = -1;
}
