/*
 * Shows a busy state (loading sprite, service logo and dummyCollider) while posting to Facebook or
 * Twitter, then writes the outcome into msgLabel. A Facebook post first logs in and requests
 * publish permission, waiting on flags set by FacebookManager event handlers that are subscribed
 * only while enabled. Both services take their image from a ScreenShareAgent on the same
 * GameObject and report the end of the upload through myFBCompletionHandler.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Share entry points. The posting coroutines post the message with a full-screen capture.
/// </summary>
public class SocialShareManager : MonoBehaviour {
	public GameObject dummyCollider;
	public GameObject loadingSprite;
	public GameObject FBlogo;
	public GameObject TWlogo;
	public GameObject msgLabel;

	/// <summary>
	/// Shared by the Facebook and Twitter paths; each path clears it before posting, then polls it
	/// every frame.
	/// </summary>
	private bool isFBUploadComplete = false;
	bool m_facebookLoginReturned, m_facebookLoginSuccess;
	
	bool m_facebookReauthReturned, m_facebookReauthSuccess;

	/// <summary>
	/// Either the service's error string or a fixed success text.
	/// </summary>
	private string resultMsg = string.Empty;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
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

	/// <summary>
	/// Used for both services; a non-null error becomes the shown message, otherwise the result is
	/// logged.
	/// </summary>
	void myFBCompletionHandler (string error, object result)
	{
		if (error != null) {
			Debug.LogError (error);
			resultMsg = error;
		} else {
			ResultLogger.logObject (result);
			resultMsg = "Share Successful";
			Logger.Log ("Facebook share successful!");
		}
		isFBUploadComplete = true;
	}

	/// <summary>
	/// Runs PostFBMessage as a coroutine on this component, so it continues only while this
	/// GameObject stays active.
	/// </summary>
	public void PostFBMessageAsync (string message)
	{
		StartCoroutine (PostFBMessage (message));
	}

	public IEnumerator PostFBMessage (string message)
	{
		loadingSprite.active = true;
		FBlogo.active = true;
		dummyCollider.active = true;
		// If login or reauthorization fails, nothing is posted and no result message is shown, but
		// the busy state is still cleared.
		m_facebookLoginReturned = m_facebookReauthReturned = m_facebookReauthSuccess = false;
		FacebookManager.login ();
		while (!m_facebookLoginReturned)
			yield return 0;
		if (m_facebookLoginSuccess)
			FacebookManager.reauthorizeWithPublishPermissions ();
		while (m_facebookLoginSuccess && !m_facebookReauthReturned)
			yield return 0;
		if (m_facebookReauthSuccess)
			yield return StartCoroutine (doActualFBShare (message));
		loadingSprite.active = false;
		FBlogo.active = false;
		dummyCollider.active = false;
	}
	
	IEnumerator doActualFBShare (string message)
	{
		isFBUploadComplete = false;
		Hashtable image = new Hashtable ();
		// captureFullScreen fills the Hashtable, and the bytes are read from its imagebytes entry
		// after it finishes.
		yield return StartCoroutine (GetComponent<ScreenShareAgent> ().captureFullScreen (image));
		FacebookManager.postMessage (message, (byte[])image ["imagebytes"], myFBCompletionHandler);
		while (!isFBUploadComplete)
			yield return 0;
		showResultMsg ();
	}

	/// <summary>
	/// A tk2dTextMesh change appears on screen only after Commit rebuilds the mesh.
	/// </summary>
	void showResultMsg ()
	{
		Logger.Log (resultMsg);
		tk2dTextMesh label = msgLabel.GetComponent<tk2dTextMesh> ();
		label.text = resultMsg;
		label.Commit ();
	}

	public void PostTWMessageAsync (string message)
	{
		StartCoroutine (PostTWMessage (message));
	}

	/// <summary>
	/// No login step here; the result is shown before the busy state is cleared.
	/// </summary>
	public IEnumerator PostTWMessage (string message)
	{
		loadingSprite.active = true;
		TWlogo.active = true;
		dummyCollider.active = true;
		isFBUploadComplete = false;
		Hashtable image = new Hashtable ();
		yield return StartCoroutine (GetComponent<ScreenShareAgent> ().captureFullScreen (image));
		TwitterManager.postStatusUpdate (message, (byte[])image ["imagebytes"], myFBCompletionHandler);
		while (!isFBUploadComplete)
			yield return 0;
		showResultMsg ();
		loadingSprite.active = false;
		TWlogo.active = false;
		dummyCollider.active = false;
	}
}
