/*
 * On release over it, records RateGame = 1 in PlayerPrefs and opens UConstant.RATE_URL.
 */
using UnityEngine;

public class RateGameButton : MyButton {

	void OnMouseUp () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		PlayerPrefs.SetInt("RateGame", 1);
		Application.OpenURL(UConstant.RATE_URL);
	}
}
