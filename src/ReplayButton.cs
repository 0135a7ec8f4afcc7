/*
 * On release over it, reloads the scene named Game and shows an ad.
 */
using UnityEngine;

public class ReplayButton : MyButton {

	void OnMouseUp () {
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		Application.LoadLevel("Game");
		
		TortaVex.showAd ();
	}
}
