/*
 * Lets other objects drive the UIPopupList on this object through SendMessage. One method sets the
 * shown selection. The other reads ReceiverObject and CallbackFunctionName from a Hashtable and
 * sets the object and function the list notifies.
 */
using System.Collections;
using UnityEngine;

public class UIPopListProxy : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void SetListSelection(string selection)
	{
		UIPopupList list = gameObject.GetComponent<UIPopupList>();
		list.selection = selection;
	}
	
	public void RegisterSelectionChangeEvent(Hashtable parameters)
	{
		UIPopupList list = gameObject.GetComponent<UIPopupList>();
		list.eventReceiver = (GameObject) parameters["ReceiverObject"];
		list.functionName = (string) parameters["CallbackFunctionName"];
	}
}
