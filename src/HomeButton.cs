/*
 * On release over it, hides the parent, loads the home level and shows an ad.
 */
using UnityEngine;

public class HomeButton : MyButton {

	void OnMouseUp () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		animator.SetBool("Hide", true);
		GameManager.instance.LoadHomeLevel();

		TortaVex.showAd();
	}
}
