/*
 * Has no dialog check. A release over it puts the home menu back in its main state and destroys
 * the parent popup.
 */
using UnityEngine;

public class HomeCancelButton : MyButton {
	
	void OnMouseUp () {
		
		Debug.Log("CancelButton: ----------------- OnMouseUp");
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		HomeManager.instance.SetMenuState(MenuState.STATE_MAINMENU);
		Destroy (this.transform.parent.gameObject);
	}
}
