/*
 * On release over it, closes the home share popup. When online, it initialises Facebook if needed,
 * logs in if needed and posts the default feed story.
 */
using UnityEngine;
using Facebook;

public class HomeShareFBOKButton : MyButton {

	void OnMouseUp () {
		
		myRenderer.sprite = sprNormal;
		
		if (!isMouseOver)
			return;
		
		HomeManager.instance.SetMenuState(MenuState.STATE_MAINMENU);
		// Destroy is deferred to the end of the frame, so the lines below still run. ShareFB uses
		// only static Facebook calls, so its later callback does not rely on this object.
		Destroy (this.transform.parent.gameObject);
		
		if (TortaVex.CheckInternetConnection())
		{
			if(FBController.CheckInit())
				ShareFB();
			else
				FB.Init(ShareFB);
		}
	}
	
	void ShareFB()
	{
		if(!FB.IsLoggedIn){
			FB.Login("email,publish_actions", delegate(FBResult result) {
				if(result.Error != null)
				{
					Debug.Log(result.Error);
				}
				else if(!FB.IsLoggedIn)
				{
					Debug.Log(result.Error);
				}
				else{
					Debug.Log("Login was successful!");
					// Push Feed after login
					FBController.PushFeed ();
				}
			});
		}
		else{
			// Push Feed if Already Logged in
			FBController.PushFeed ();
		}
	}

}
