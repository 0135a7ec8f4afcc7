/*
 * On release over it, loads the ranking level. It is ignored during a dialog unless it is a dialog
 * button.
 */
using UnityEngine;

public class RankingButton : MyButton {

	void OnMouseUp () {
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		GameManager.instance.LoadRankingLevel ();
	}
		
}
