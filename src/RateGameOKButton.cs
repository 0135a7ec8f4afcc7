/*
 * OK button of the rating dialog. It records RateGame = 1 and opens RATE_URL, then hides and
 * destroys the parent dialog and clears the dialog flag so other buttons respond again.
 */
using UnityEngine;

public class RateGameOKButton : MyButton {

	void OnMouseUp () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		animator.SetBool("Hide", true);
		
		PlayerPrefs.SetInt("RateGame", 1);
		Application.OpenURL(UConstant.RATE_URL);
		
		GameManager.isOnDialog = false;
		Destroy (this.transform.parent.gameObject);
	}
}
