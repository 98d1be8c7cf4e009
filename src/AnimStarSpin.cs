using UnityEngine;
using System.Collections;

/// <summary>
/// Spins every connected piece at (x, y) one full turn in 0.3 s, then waits 0.4 s so the spin
/// ends before the callback.
/// </summary>
public class AnimStarSpin : AsyncAnim
{
    public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
    {
        ArrayList eraseQ = ctxt.data.getConnectedPiecesNormal(ctxt.x, ctxt.y);
        foreach (GameObject obj in eraseQ)
        {
            iTween.RotateBy(obj, iTween.Hash("y", 1.0f ,"time",0.3f));
        }
        yield return new WaitForSeconds(0.4f);
        if (cb != null)
        {
            cb(ctxt);
        }
    }

}
