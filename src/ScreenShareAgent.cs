using System.Collections;
using Facebook.MiniJSON;
using UnityEngine;

public class ScreenShareAgent : MonoBehaviour {

	private const string tempFilename = "ssa.png";
	private const string message = "my starry melody achievements";
	
	public GameObject dummyCollider, loadingSprite;
	public GameObject FBlogo, TWlogo;
	public GameObject msgLabel;
	
	private bool isFBUploadComplete = false;
	private string resultMsg = string.Empty;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void myFBCompletionHandler( string error, object result)
    {
        if (error != null)
            {
                    Debug.LogError(error);
                    resultMsg = error;
            }
            else
            {
                    ResultLogger.logObject(result);
                    resultMsg ="Share Successful"; 
                    Logger.Log("Facebook share successful!");
            }
			
        // Set on success and on error, so anything waiting on it stops either way.
        isFBUploadComplete  = true;
    }
	
	private void InvalidateScreenshot()
	{
		var filenameSave = Application.persistentDataPath + "/" + tempFilename;
		if (System.IO.File.Exists(filenameSave))
			System.IO.File.Delete(filenameSave);
	}
	
	public IEnumerator captureFullScreen(Hashtable image)
	{	
		var filenameSave = Application.persistentDataPath + "/" + tempFilename;
		
		// Deletes the old file first, so a stale capture can't be read as the new one.
		InvalidateScreenshot();
		Application.CaptureScreenshot (tempFilename);
		
		// Polls up to 50 times every 0.2 s; if no whole file appears, imagebytes is set to null.
		int count = 50;
		var isDone = false;
		byte[] bytes = null;
		// LoadImage resizes the texture to the file's size, so the 128x128 start size is replaced.
		// It fails on a file that the capture is still writing, which is polled again.
		var tex = new Texture2D (128, 128);
		while (count>0 && !isDone)
		{
			if (System.IO.File.Exists(filenameSave) && tex.LoadImage( FileUtil.GetBytesFromFile(filenameSave) ))
			{
				Logger.Log("screenshot file created");
				// Wider than 400 pixels is scaled to width 400 keeping aspect, e.g. 1280x720
				// becomes 400x225.
				if (tex.width>GameDefines.ImageScaleDownWidth)
				{
					var w = GameDefines.ImageScaleDownWidth;
					var h = tex.height*GameDefines.ImageScaleDownWidth/tex.width;
					var ret = new Hashtable();
					Logger.Log( Time.time + " Screen is scaled to " + w + " x " + h);
                    yield return StartCoroutine( TextureUtil.resizeTexture( tex, w, h, ret ) );
					var resizedTex = ret["texture"] as Texture2D;
					bytes = resizedTex.EncodeToPNG();
					Destroy(resizedTex);
				}
				else
				{
					bytes = tex.EncodeToPNG();
				}
				isDone = true;
			}
			else
			{
				Logger.Log("waiting for screenshot file");
				count--;
				yield return new WaitForSeconds(0.2f);
			}
		}
		Destroy(tex);
		
		image["imagebytes"] = bytes;
				
	}
	
}
