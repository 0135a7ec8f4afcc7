/*
 * Dialog close button. On a release that began and ended over it, it plays the parent's Hide
 * animation, clears GameManager.isOnDialog and destroys the parent dialog.
 */
using UnityEngine;

public class CancelButton : MyButton {

	void OnMouseUp () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		Debug.Log("CancelButton: ----------------- OnMouseUp");
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		animator.SetBool("Hide", true);
		GameManager.isOnDialog = false;
		Destroy (this.transform.parent.gameObject);
	}
}
