/*
 * Stores one integer x/y pair on a component, both starting at -1.
 */
using UnityEngine;

public class VertexExtra : MonoBehaviour {
    public int x = -1;
    public int y = -1;
}
