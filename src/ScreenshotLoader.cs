/*
 * Produces a 320x320 screenshot texture, shows it on an NGUI UITexture, and posts it to Twitter or
 * Facebook. The default path writes a full screenshot file to persistentDataPath and polls until
 * it can be loaded. The region path queues row batches that OnPostRender copies from the rendered
 * frame into newtex, one batch per frame. m_isScreenCapped and m_isTextureLoaded stop either path
 * from repeating until InvalidateScreencap clears them and deletes the file. The Facebook share
 * waits on flags set by static FacebookManager events, which reach this component only while it is
 * enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScreenshotLoader : MonoBehaviour
{
	/// <summary>
	/// Receives EventFunc through SendMessage when the region capture routine ends, or at once if a
	/// capture already exists.
	/// </summary>
	public GameObject EventReceiver;
	public string EventFunc;
	public UITexture textureForDisplay;
	public UIPanel panel;

	/// <summary>
	/// Filled only by the region capture and encoded by both share methods; until the region
	/// routine runs it holds the blank texture made in Start.
	/// </summary>
	private Texture2D newtex;
	private string filename = "screenshot00.png";
	/// <summary>
	/// Both flags must be true for IsScreenCapReady, and only InvalidateScreencap clears them.
	/// </summary>
	private bool m_isScreenCapped = false;
	private bool m_isTextureLoaded = false;
	private int width = 320;
	private int height = 320;
	/// <summary>
	/// Pending row reads; OnPostRender takes them from the front, one per rendered frame.
	/// </summary>
	private List<ScreenReadReq> m_reqQ = new List<ScreenReadReq>();

	void Start ()
	{
		newtex = new Texture2D (width, height);
	}

	void OnEnable ()
	{
		FacebookManager.loginSucceededEvent += HandleFacebookManagerloginSucceededEvent;
		FacebookManager.loginFailedEvent += HandleFacebookManagerloginFailedEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsSucceededEvent += HandleFacebookManagerfacebookReauthorizationWithPublishPermissionsSucceededEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsFailedEvent += HandleFacebookManagerfacebookReauthorizationWithPublishPermissionsFailedEvent;
	}

	void OnDisable ()
	{
		FacebookManager.loginSucceededEvent -= HandleFacebookManagerloginSucceededEvent;
		FacebookManager.loginFailedEvent -= HandleFacebookManagerloginFailedEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsSucceededEvent -= HandleFacebookManagerfacebookReauthorizationWithPublishPermissionsSucceededEvent;
		FacebookManager.facebookReauthorizationWithPublishPermissionsFailedEvent -= HandleFacebookManagerfacebookReauthorizationWithPublishPermissionsFailedEvent;
	}

	/// <summary>
	/// ShareWithFacebook reads the Success flags only after the matching Returned flag becomes
	/// true.
	/// </summary>
	bool m_facebookLoginReturned, m_facebookLoginSuccess;

	bool m_facebookReauthReturned, m_facebookReauthSuccess;

	void HandleFacebookManagerfacebookReauthorizationWithPublishPermissionsSucceededEvent ()
	{
		m_facebookReauthReturned = true;
		m_facebookReauthSuccess = true;
		Logger.Log ("reauth success");
	}

	void HandleFacebookManagerfacebookReauthorizationWithPublishPermissionsFailedEvent (string obj)
	{
		m_facebookReauthReturned = true;
		m_facebookReauthSuccess = false;
		Logger.Log ("reauth error" + obj);
	}

	void HandleFacebookManagerloginSucceededEvent ()
	{
		m_facebookLoginReturned = true;
		m_facebookLoginSuccess = true;
		
		Logger.Log ("login success!");
	}

	void HandleFacebookManagerloginFailedEvent (string obj)
	{
		m_facebookLoginReturned = true;
		m_facebookLoginSuccess = false;
		Logger.Log ("login error " + obj);
	}
	
	void Update ()
	{
	}
	
	IEnumerator fakeshare (System.Action<string,object> completionHandler)
	{
		yield return new WaitForSeconds (3.0f);
		completionHandler (null, iTween.Hash ("test", 123));
	}

	/// <summary>
	/// Success is marked before posting, because the real outcome reaches the caller only through
	/// completionHandler.
	/// </summary>
	public IEnumerator ShareWithTwitter (string message, Action<string,object> completionHandler, Hashtable shareRv)
	{
		shareRv ["success"] = true;
		TwitterManager.postStatusUpdate (message, newtex.EncodeToPNG (), completionHandler);
		yield return 0;
	}
	
	/// <summary>
	/// Logs in first, then requests publish permission only if login succeeded, polling once per
	/// frame for each handler's Returned flag. If login fails, the second wait is skipped and
	/// m_facebookReauthSuccess stays false, so shareRv reports failure and nothing is posted.
	/// </summary>
	public IEnumerator ShareWithFacebook (string message, Action<string,object> completionHandler, Hashtable shareRv)
	{
		// m_facebookLoginSuccess needs no reset, because both login handlers assign it together
		// with m_facebookLoginReturned.
		m_facebookLoginReturned = m_facebookReauthReturned = m_facebookReauthSuccess = false;
		FacebookManager.login ();
		while (!m_facebookLoginReturned)
			yield return 0;
		if (m_facebookLoginSuccess)
			FacebookManager.reauthorizeWithPublishPermissions ();
		while (m_facebookLoginSuccess && !m_facebookReauthReturned)
			yield return 0;
		shareRv ["success"] = m_facebookReauthSuccess;
		if (m_facebookReauthSuccess)
			yield return StartCoroutine (doActualFBShare (message, completionHandler));
	}

	public static bool checkFBPermissions ()
	{
		bool first = false;
		bool second = false;
		bool third = false;
		bool fourth = false;
		return first && second && third && fourth;
	}

	IEnumerator doActualFBShare (string message, Action<string,object> completionHandler)
	{
		FacebookManager.postMessage (message, newtex.EncodeToPNG (), completionHandler);
		yield return 0;
	}
	
	/// <summary>
	/// On the default path the load flag is set when loading starts, so this can be true before the
	/// image has appeared.
	/// </summary>
	public bool IsScreenCapReady ()
	{
		return m_isScreenCapped && m_isTextureLoaded;
	}

	/// <summary>
	/// Deleting the file keeps the loader from picking up an older image after the next capture.
	/// </summary>
	public void InvalidateScreencap ()
	{
		m_isScreenCapped = false;
		m_isTextureLoaded = false;
		string fullFilePath = Application.persistentDataPath + "/" + filename;
		if (System.IO.File.Exists (fullFilePath)) {
			System.IO.File.Delete (fullFilePath);
		}
	}

	public void CaptureAndLoadScreenByDefault ()
	{
		CaptureScreenByDefault ();
		LoadScreenTextureByDefault ();
	}

	public void CaptureScreenByDefault ()
	{
		if (m_isScreenCapped == false) {
			string fullFilePath = Application.persistentDataPath + "/" + filename;
			// CaptureScreenshot writes the file later in the frame. The flag is set now so that
			// repeat calls do not start another capture, and the loader polls for the file.
			Application.CaptureScreenshot (fullFilePath);
			m_isScreenCapped = true;
		}
	}

	public void CaptureAndDisplayScreenByRegion ()
	{
		StartCoroutine (CaptureAndDisplayScreenByRegionRoutine ());
	}

	/// <summary>
	/// Unity calls this after the camera renders, so ReadPixels copies the finished frame; a
	/// 16-request capture therefore spans 16 rendered frames.
	/// </summary>
	void OnPostRender ()
	{
		if (m_reqQ.Count > 0) {
			ScreenReadReq req = m_reqQ [0];
			m_reqQ.RemoveAt (0);
			newtex.ReadPixels (req.srcRect, req.destX, req.destY);
		}
	}

	IEnumerator CaptureAndDisplayScreenByRegionRoutine ()
	{
		if (m_isScreenCapped == false) {
			string fullname = Application.persistentDataPath + "/" + filename;
			// The copied region starts at this fraction of Screen.height; CameraAdapt.NeedAdapt
			// selects the larger fraction.
			float scale = 0.17894737f;
			if (CameraAdapt.NeedAdapt ())
				scale = 0.22894737f;
			int starty = (int)(Screen.height * scale);
			// Example: height 320 gives batchsize 320 / 15 = 21 by integer division, so 15 full
			// batches cover 315 rows and a 16th request takes the last 5.
			int batchsize = height / 15;
			int rowsLeft = height;
			int destY = 0;
			while (rowsLeft > 0) {
				if (rowsLeft >= batchsize) {
					ScreenReadReq req = new ScreenReadReq ();
					// starty and destY advance together, so the rows land in newtex in screen
					// order, starting from the screen's left edge.
					req.srcRect = new Rect (0, starty, width, batchsize);
					req.destX = 0;
					req.destY = destY;
					m_reqQ.Add (req);
					starty += batchsize;
					destY += batchsize;
					rowsLeft -= batchsize;
				} else {
					ScreenReadReq req = new ScreenReadReq ();
					req.srcRect = new Rect (0, starty, width, rowsLeft);
					req.destX = 0;
					req.destY = destY;
					m_reqQ.Add (req);
					rowsLeft = 0;
				}
			}
			// Waits until OnPostRender has taken every request, then one more frame, before Apply
			// uploads the pixels.
			while (m_reqQ.Count > 0) {
				yield return 0;
			}
			yield return 0;
			newtex.Apply ();
			textureForDisplay.material.mainTexture = newtex;
			m_isScreenCapped = true;
			m_isTextureLoaded = true;
		}
		// Reached whether or not a capture ran; DontRequireReceiver suppresses the error when no
		// EventFunc method exists.
		if (EventReceiver != null) {
			EventReceiver.SendMessage (EventFunc, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void LoadScreenTextureByDefault ()
	{
		// The flag is set as soon as the coroutine starts, before the file has been found or
		// loaded.
		if (m_isTextureLoaded == false) {
			string fullFilePath = Application.persistentDataPath + "/" + filename;
			StartCoroutine (LoadLocalScreenshot (fullFilePath));
			m_isTextureLoaded = true;
		}
	}

	IEnumerator LoadLocalScreenshot (string filename)
	{
		Texture2D tex = new Texture2D (128, 128);
		int count = 25;   // loop at most 25 times, till file is produced
		bool isLoaded = false;
		// With 25 attempts and a 0.2 s wait after each failure, loading gives up after about 5
		// seconds; a success exits without waiting.
		while (count > 0 && isLoaded == false) {
			//file exists now; LoadImage fails on a file the capture is still writing, and replaces
			// the placeholder 128x128 size with the image's own size
			if (System.IO.File.Exists (filename) && tex.LoadImage (GetBytesFromFile (filename))) {
						Logger.Log ("texture is " + tex.width + "x" + tex.height + " " + tex.format.ToString ());
				
						textureForDisplay.material.mainTexture = tex;
						isLoaded = true;
					} else {
						Logger.Log ("file " + filename + " doesn't exists");
						yield return new WaitForSeconds (0.2f);
					}
			count--;
		}
	}


	/// <summary>
	/// The buffer is sized from FileStream.Length, cast to int for the Read count.
	/// </summary>
	private byte[] GetBytesFromFile (string fullFilePath)
	{
		// this dynamically allocates the buffer to be the same size of the file
		System.IO.FileStream fs = System.IO.File.OpenRead (fullFilePath);

		try {
			byte[] bytes = new byte[fs.Length];
			int numBytesToRead = (int)fs.Length;
			fs.Read (bytes, 0, numBytesToRead);
			fs.Close ();
			return bytes;
		} finally {
			fs.Close ();
		}
	}
}
