/*
 * Scales this object's GUIText font to 80 at MASTER_WIDTH, in proportion to screen width.
 */
using UnityEngine;

public class BestScoreTextController : MonoBehaviour {
	
	void Awake () {
		int fontSize = Mathf.RoundToInt (80 * Screen.width / UConstant.MASTER_WIDTH);
		guiText.fontSize=fontSize;
	}
		
}
