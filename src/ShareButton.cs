/*
 * On release over it, calls GameManager.ShowShareFBAsk to show the share prompt.
 */
using UnityEngine;

public class ShareButton : MyButton {

	void OnMouseUp () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		GameManager.instance.ShowShareFBAsk ();
	}
}
