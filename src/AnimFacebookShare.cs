/*
 * Shares a screenshot and message to Facebook behind a loading overlay while the menu is locked.
 * The loader and message are read from ctxt.extraParams, and the loader's share coroutine is
 * awaited. The routine then polls every quarter second until myFBCompletionHandler marks the
 * upload complete or the timeout passes. Success is decided by comparing resultMsg with the
 * handler's success text, so the two strings must stay identical. The callback runs in every case.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AnimFacebookShare : AsyncAnim {

	public GameObject dummyCollider;
	public GameObject loadingSprite;
	public GameObject logo;
	public GameObject msgLabel;
	private bool isUploadComplete;
	private string resultMsg = string.Empty;
	private float timeout = GameDefines.FBShareTimeout;

	//callback for FB.Feed() for providing feedback to the user
	private void myFBCompletionHandler(string error, object result){
		if(error != null){
			Debug.LogError(error);
			// On error, resultMsg holds the error text, which can never equal the success text
			// checked later.
			this.resultMsg = error;
			
		}else{
			ResultLogger.logObject(result);
			this.resultMsg = "Share Successful";
			Logger.Log("Facebook share successful!");
		}
		this.isUploadComplete = true;
	}

	public override IEnumerator AnimRoutine( CoCallback cb, CBContext ctxt)
	{
		ctxt.levelLogic.MenuLock = true;
		this.isUploadComplete = false;

		ScreenshotLoader loader = (ScreenshotLoader)ctxt.extraParams["screenshotloader"];
		string shareMsg = (string)ctxt.extraParams["message"];

		Logger.Log("share msg is "+shareMsg);

		if(shareMsg.Length==0){
			shareMsg = "a lovely photo from Starry Melody";
		}

		// start uploading
		loadingSprite.active=true;
		logo.active = true;
		dummyCollider.active=true;

		Hashtable rv = new Hashtable();
		yield return StartCoroutine(loader.ShareWithFacebook(shareMsg, myFBCompletionHandler, rv));

		
		// The handler is awaited only if the share coroutine put true under "success" in rv.
		bool isSuccess = (bool)rv["success"];
		if(isSuccess){
			float waittime = 0;
			while(!this.isUploadComplete){
				// waittime grows in 0.25 s steps and the loop breaks only once it exceeds the
				// timeout, so a timeout of 5 allows polling up to 5.25 s.
				if(waittime>this.timeout){
					break;
				}
				yield return new WaitForSeconds (0.25f);
				waittime += 0.25f;
			}
			isSuccess = this.isUploadComplete && this.resultMsg == "Share Successful";
		}else{
			Logger.Log("Oh, facebook share is not success");
		}

		loadingSprite.active=false;
		logo.active = false;
		dummyCollider.active=false;
		
		Logger.Log(this.resultMsg);
		ctxt.levelLogic.MenuLock = false;
		// Only a share that started and whose handler reported it done without error counts.
		if(isSuccess){
			msgLabel.GetComponent<TweenColor>().Reset();
			msgLabel.GetComponent<TweenColor>().Play(true);
			// The share count rises only on a confirmed success, after the menu has been unlocked.
			GameSettings.ShareCount ++;
		}
		if(cb!=null)
			cb(ctxt);
		
	}

	
}
