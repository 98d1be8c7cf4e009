/*
 * Shows a floating "+ score" label near a piece position, raising it and fading it over 1.3 s
 * while a style sweep runs across the text, then hiding it through an iTween completion call. The
 * one scorePlusText object is reused for every popup, so each run first resets it with
 * cleanupCombo. The callback fires right after the effects start, not after they end.
 */
using UnityEngine;
using System.Collections;

public class AnimScorePlus : AsyncAnim {

    public GameObject scorePlusText;

    public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
        Vector3 destPos =  ctxt.position;
        destPos.y += 0.05f;
        destPos.z -= 0.1f;

        // Clamping x keeps the label inside -1 to 1 horizontally, e.g. an x of 1.4 becomes 1.0.
        destPos.x = Mathf.Clamp(destPos.x,-1.0f,1.0f);


        // extraParams["score"] must hold a boxed int, or the cast throws.
        int score = (int) ctxt.extraParams["score"];

        cleanupCombo(scorePlusText);

        yield return 0;

        scorePlusText.transform.position = destPos;
        scorePlusText.renderer.enabled = true;
        int comboNum = ctxt.levelLogic.getScoreManager().getCurrentCombo();
        tk2dTextMesh mesh = scorePlusText.GetComponent<tk2dTextMesh>();
        mesh.text = "+ "+score.ToString();
        mesh.Commit();
        // When the 1.3 s rise ends, iTween calls cleanupCombo on this object with the label, which
        // hides it.
        iTween.MoveBy(scorePlusText,iTween.Hash("y",0.25f,"time",1.3f,"oncomplete","cleanupCombo","oncompletetarget",gameObject,
            "oncompleteparams",scorePlusText));
        AlphaAnimator.getAnimatorComponent(scorePlusText).fadeOut(1.3f);
        StartCoroutine(TextEffect2Way(mesh,"+ "+score.ToString(),"^7","^6",0.06f));
        if(cb!=null)
        {
            cb(ctxt);
        }
        yield return 0;
	}

    void cleanupCombo(GameObject obj)
    {
        obj.renderer.enabled = false;
        StopAllCoroutines();
        iTween.Stop(obj);
        AlphaAnimator.getAnimatorComponent(obj).stopAnimation();
    }

    IEnumerator TextEffect2Way(tk2dTextMesh textMeshObj, string content, string style1, string style2, float interval)
    {
        yield return StartCoroutine(TextEffect(textMeshObj, content, style1, style2, interval));
        yield return StartCoroutine(TextEffect(textMeshObj, content, style2, style1, interval));
    }

    IEnumerator TextEffect(tk2dTextMesh textMeshObj, string content, string style1, string style2, float interval)
    {
        string text=content;
        for (int i = 0; i < text.Length; i++)
        {
            // Characters up to index i take style1 and the rest take style2, e.g. "+ 5" with i 0
            // gives style1 + "+" followed by style2 + " 5".
            string newtext = style1 + text.Substring(0, i+1);
            if(i<text.Length-1)
            {
                newtext+=style2 + text.Substring(i+1);
            }
            textMeshObj.text = newtext;
            textMeshObj.Commit();
            yield return new WaitForSeconds(interval);
        }
    }
}
