/*
 * OK button of the share prompt. It hides the prompt and clears the dialog flag. When online, it
 * runs GameManager.ShareScreenshot, initialising Facebook first if it isn't yet.
 */
using UnityEngine;
using Facebook;

public class ShareFBOKButton : MyButton {

	void OnMouseUp () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		Debug.Log("ShareFBOKButton: ----------------- OnMouseUp");
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		animator.SetBool("Hide", true);
		
		GameManager.isOnDialog = false;
		
		// GameObject.Find only sees active objects, so the prompt clone must still be active.
		// Otherwise go2 is null and the next line throws.
		GameObject go2 = GameObject.Find ("ShareFBAsk(Clone)");
		go2.SetActive (false);
		
		if (TortaVex.CheckInternetConnection())
		{
			if(FBController.CheckInit())
				GameManager.instance.ShareScreenshot ();
			else
				FB.Init(GameManager.instance.ShareScreenshot);
		}
		
		// The parent is destroyed whatever the connection state.
		Destroy (this.transform.parent.gameObject);
	}
}
