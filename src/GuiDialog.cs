/*
 * Creates dialog boxes from two prefabs. Each call instantiates one at the given position and
 * writes the title and button captions into named child text meshes. It points each button at a
 * target object and message name, plays the box's animation, and returns the new instance, which
 * nothing here destroys.
 */
using UnityEngine;

public class GuiDialog : MonoBehaviour {
	
	public GameObject DlgBox1Btn;
	public GameObject DlgBox2Btn;
	void Start () {
		
	}
	
	public GameObject showDialog1Btn(Vector3 pos, string title, string btnTitle, GameObject btnTarget, string msgName)
	{
		tk2dTextMesh txtMesh=null;
		tk2dButton button = null;
		tk2dTextMesh txtMesh2 =null;
		GameObject go = Instantiate(DlgBox1Btn, pos, Quaternion.identity ) as GameObject;
		// Child names must match the prefab; a missing child makes Find return null and the
		// chained GetComponent throw.
		txtMesh = go.transform.Find("ResultText").GetComponent<tk2dTextMesh>();
		if(txtMesh)
		{
			txtMesh.@text = title;
			// Commit pushes the changed text into the mesh so it shows.
			txtMesh.Commit();
		}
		
		button = go.transform.Find("NextButton").GetComponent<tk2dButton>();
		if(button)
		{
			button.targetObject = btnTarget;
			// Pressing the button sends messageName to targetObject.
			button.messageName = msgName;
		}
		txtMesh2 = button.transform.Find("ButtonText").GetComponent<tk2dTextMesh>();
		if(txtMesh2)
		{
			txtMesh2.@text = btnTitle;
			txtMesh2.Commit();
		}
		
		go.animation.Play();	
		return go;
	}
	
	public GameObject showDialog2Btn(Vector3 pos, string title, string btnTitle1, GameObject btnTarget1, string msgName1, string btnTitle2, GameObject btnTarget2, string msgName2)
	{
		tk2dTextMesh txtMesh=null;
		tk2dButton button1 = null; 
		tk2dTextMesh txtMesh1 =null;
		tk2dButton button2 = null;
		tk2dTextMesh txtMesh2 = null; 
		GameObject go = Instantiate(DlgBox2Btn, pos, Quaternion.identity) as GameObject;
		
		txtMesh = go.transform.Find("ResultText").GetComponent<tk2dTextMesh>();
		if(txtMesh)
		{
			txtMesh.@text = title;
			txtMesh.Commit();
		}
		
		button1 = go.transform.Find("Button1").GetComponent<tk2dButton>();
		if(button1)
		{
			button1.targetObject = btnTarget1;
			button1.messageName = msgName1;
		
			// In the two-button box, a caption is set only when its button was found.
			txtMesh1 = button1.transform.Find("ButtonText").GetComponent<tk2dTextMesh>();
			if(txtMesh1)
			{
				txtMesh1.@text = btnTitle1;
				txtMesh1.Commit();
			}
		}
		
		button2 = go.transform.Find("Button2").GetComponent<tk2dButton>();
		if(button2)
		{
			button2.targetObject = btnTarget2;
			button2.messageName = msgName2;
		
			txtMesh2 = button2.transform.Find("ButtonText").GetComponent<tk2dTextMesh>();
			if(txtMesh2)
			{
				txtMesh2.@text = btnTitle2;
				txtMesh2.Commit();
			}
		}	
		
		go.animation.Play();	
		return go;
		
		
		
	}
}
