using UnityEngine;
using System.Collections;

/// <summary>
/// Posts a screenshot with a message to Twitter. The menu stays locked and a loading overlay is
/// shown until the upload completes or the wait times out.
/// </summary>
public class AnimTwitterShare : AsyncAnim {

    string resultMsg = string.Empty;
    public GameObject dummyCollider;
    public GameObject loadingSprite;
    public GameObject logo;
    public GameObject msgLabel;
    float timeout = 10.0f;
    bool isUploadComplete = false;
    /// <summary>
    /// Runs when the upload finishes. Its result text is logged and tells whether the share
    /// succeeded, and isUploadComplete ends the wait loop.
    /// </summary>
    void myTWCompletionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
            resultMsg = error;
        }
        else
        {

            ResultLogger.logObject(result);
            resultMsg = "Share Successful";

            Logger.Log("Twitter share successful!");
        }
        isUploadComplete = true;


    }

    public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
        ctxt.levelLogic.MenuLock = true;
        // Reset because this component is reused for later shares.
        isUploadComplete = false;
        ScreenshotLoader loader = (ScreenshotLoader)ctxt.extraParams["screenshotloader"];
        string shareMsg = (string)ctxt.extraParams["message"];
        Logger.Log("share msg is " + shareMsg);
        if (shareMsg.Length == 0)
        {
            shareMsg = "a lovely photo from Starry Melody";
        }
        loadingSprite.active = true;
        logo.active = true;
        dummyCollider.active = true;
        Hashtable rv = new Hashtable();
        // rv["success"] must be set by ShareWithTwitter, or the unboxing on the next line throws.
        yield return StartCoroutine(loader.ShareWithTwitter(shareMsg, myTWCompletionHandler,rv));
        bool isSuccess = (bool)rv["success"];
        if (isSuccess)
        {
            float waittime = 0.0f;
            // Polls every 0.25 s and gives up after about 10 s. The overlay is removed either way,
            // and the success tween and ShareCount follow only an upload completed without error.
            while (isUploadComplete == false)
            {
                if (waittime > timeout) break;
                yield return new WaitForSeconds(0.25f);
                waittime += 0.25f;
            }
            isSuccess = isUploadComplete && resultMsg == "Share Successful";
        }
        else
        {
            Logger.Log("TW share failed");
        }
        loadingSprite.active = false;
        logo.active = false;
        dummyCollider.active = false;
        Logger.Log(resultMsg);
       
        ctxt.levelLogic.MenuLock = false;
        if (isSuccess)
        {
            msgLabel.GetComponent<TweenColor>().Reset();
            msgLabel.GetComponent<TweenColor>().Play(true);
            GameSettings.ShareCount++;
        }
        if(cb!=null)
            cb(ctxt);
	}
}
