/*
 * Builds the Facebook friends leaderboard scene. Start scales the close button and score style,
 * then either initialises Facebook and continues in OnInitComplete or shows an offline message.
 * OnInitComplete shows a Loading text, logs in if needed and requests the app's scores. Callback
 * parses them and lays out one row per entry through CreateRankingRow. Rows mix world-space
 * sprites with viewport-space GUIText and GUITexture objects, all parented under goGenerate.
 * Avatars arrive later through the GetTexture coroutine.
 */
using UnityEngine;
using System.Collections;
using Facebook;

public class RankingManager : MonoBehaviour {
	
	/// <summary>
	/// Vertical step between rows in viewport units (0 to 1), used for the GUIText and avatar
	/// positions.
	/// </summary>
	float marginBottom = 0.09f;
	float usernameX = 0.5f;
	float avatarX = 0.4f;
	/// <summary>
	/// World-space x of the cup sprites. Rows use world units, stepping 1.8 down from 8.82.
	/// </summary>
	float cupX = -3.5f;
	
	public GameObject goldCup;
	public GameObject silverCup;
	public GameObject bronzeCup;
	
	public GameObject rankingEven;
	public GameObject rankingOdd;
	public GameObject rankingGUI;
	
	public GameObject goGenerate;
	
	/// <summary>
	/// Screen size over the master layout size. The getScale helpers multiply layout coordinates by
	/// these.
	/// </summary>
	private float ratioWidth = Screen.width / UConstant.MASTER_WIDTH;
	private float ratioHeight = Screen.height / UConstant.MASTER_HEIGHT;
	
	private GameObject loading;
	private GUIStyle styleScore;
	public GUISkin guiSkin;
	private Rect overBtnRankingClose;
	
	void Start()
	{
		// Height also uses the width ratio, so the 200 by 200 hit area stays square on any aspect
		// ratio.
		overBtnRankingClose = new Rect (getScaleWidth(664f), getScaleHeight(1880f), getScaleWidth(200f), getScaleWidth(200f));
		
		// styleScore must be set before OnInitComplete or the offline message run, since both read
		// its font.
		styleScore = guiSkin.GetStyle ("Score");
		styleScore.fontSize = Mathf.RoundToInt (160 * Screen.width / UConstant.MASTER_WIDTH);
		
		if (TortaVex.CheckInternetConnection())
		{
			if(FBController.CheckInit())
				OnInitComplete();
			else
				FB.Init(OnInitComplete);
		}
		else
		{
			// Offline path: it shows the message and skips Facebook, and no Loading text is
			// created.
			GameObject go = new GameObject();
			go.name = "Connection Error";
			go.transform.position = new Vector3(0.5f, 0.6f, 0);
			go.transform.parent = goGenerate.transform;
			go.AddComponent<GUIText>();
			go.guiText.text = "You need \n an internet connection \n to view \n your facebook's friend scores";
			go.guiText.fontSize = Mathf.RoundToInt (60 * Screen.width / UConstant.MASTER_WIDTH);
			go.guiText.anchor = TextAnchor.UpperCenter;
			go.guiText.alignment = TextAlignment.Center;
			go.guiText.font = styleScore.font;
			go.guiText.lineSpacing = 2f;
		}
	}
	
	void OnGUI()
	{
		// GUI.Button returns true only on the click, so the scene change and the ad run once per
		// press.
		if (GUI.Button (overBtnRankingClose, string.Empty, guiSkin.GetStyle ("RankingBtnClose"))) {
			Application.LoadLevel (1);
			TortaVex.showAd();
		}
	}
	
	void OnInitComplete()
	{
		loading = new GameObject();
		loading.name = "Loading";
		loading.transform.position = new Vector3(0.5f, 0.6f, 0);
		loading.transform.parent = goGenerate.transform;
		loading.AddComponent<GUIText>();
		loading.guiText.text = "Loading...";
		loading.guiText.fontSize = Mathf.RoundToInt (60 * Screen.width / UConstant.MASTER_WIDTH);
		loading.guiText.anchor = TextAnchor.UpperCenter;
		loading.guiText.alignment = TextAlignment.Center;
		loading.guiText.font = styleScore.font;
		
		// There are three login outcomes: an error, a finished login that still isn't logged in,
		// and success. The first two show a message and hide Loading. Only success requests
		// scores.
		if(!FB.IsLoggedIn){
			FB.Login("email,publish_actions", delegate(FBResult result) {
				if(result.Error != null)
				{
					Debug.Log(result.Error);
					
					GameObject go = new GameObject();
					go.name = "Connection Error";
					go.transform.position = new Vector3(0.5f, 0.6f, 0);
					go.transform.parent = goGenerate.transform;
					go.AddComponent<GUIText>();
					go.guiText.text = "Login unsuccessfully. \n Please try again later!";
					go.guiText.fontSize = Mathf.RoundToInt (60 * Screen.width / UConstant.MASTER_WIDTH);
					go.guiText.anchor = TextAnchor.UpperCenter;
					go.guiText.alignment = TextAlignment.Center;
					go.guiText.font = styleScore.font;
					go.guiText.lineSpacing = 2f;
					
					loading.SetActive(false);
				}
				else if(!FB.IsLoggedIn)
				{
					GameObject go = new GameObject();
					go.name = "Connection Error";
					go.transform.position = new Vector3(0.5f, 0.6f, 0);
					go.transform.parent = goGenerate.transform;
					go.AddComponent<GUIText>();
					go.guiText.text = "You need \n facebook permission \n to view \n your facebook's friend scores";
					go.guiText.fontSize = Mathf.RoundToInt (60 * Screen.width / UConstant.MASTER_WIDTH);
					go.guiText.anchor = TextAnchor.UpperCenter;
					go.guiText.alignment = TextAlignment.Center;
					go.guiText.font = styleScore.font;
					go.guiText.lineSpacing = 2f;
					
					loading.SetActive(false);
				}
				else{
					Debug.Log("Login was successful!");
					loading.SetActive(false);
					
					FBController.GetFriendScores(Callback);
				}
			});
		}
		else{
			FBController.GetFriendScores(Callback);
		}
	}
	
	public void Callback(FBResult result)
	{
		// On a failed request only the error is logged, and no rows are drawn.
		if (result.Error != null)
		{
			Debug.Log(result.Error);
			return;
		}

		FBUserList fbFriendList = FBController.ScoreToFBUserList (result.Text);
		
		bool flag = false;  // Check if userid on top 10
		// At most nine rows come straight from the list, in slots 0 to 8. For example, with 12
		// entries, entries 9 to 11 are not drawn unless one is the player.
		int maxDisplay = 9;
		
		int count = fbFriendList.data.Count > maxDisplay ? maxDisplay : fbFriendList.data.Count;
		for (int i = 0; i < count; i++)
		{
			if (fbFriendList.data[i].id == FB.UserId)
				flag = true;
			
			CreateRankingRow(i, fbFriendList.data[i], i);
		}
		
		// what if user is not on the top 10 high schole?
		if (flag == false) {
			int rank = FindRankInList(FB.UserId, fbFriendList, maxDisplay);			
			int row = maxDisplay;
			
			// con 10
			if (rank >= maxDisplay)
				CreateRankingRow(row, fbFriendList.data[rank], rank);
		}
	}
	
	int FindRankInList(string userID, FBUserList list, int index = 0)
	{	
		for(int i = index; i < list.data.Count; i++)
		{
			Debug.Log(userID + " - " + list.data[i].id);
			if (userID == list.data[i].id)
				return i;
		}
		
		// Not found returns 0, which the caller's rank >= maxDisplay test treats as no extra row.
		return 0;
	}

	/// <summary>
	/// index picks the screen slot and rank the list position; they differ only for the extra
	/// player row. Slots 0 to 2 get gold, silver and bronze cups. Apart from hiding Loading,
	/// nothing happens unless a scene object named GOGenerate exists.
	/// </summary>
	void CreateRankingRow(int index, FBUser user, int rank)
	{
		loading.SetActive(false);
		
		if (GameObject.Find ("GOGenerate") != null) 
		{
			// tao cup
			if (index == 0) {
				GameObject cupGold = (GameObject) Instantiate (goldCup);
				cupGold.name = "cup" + index;
				cupGold.transform.position = new Vector3 (cupX, 8.82f - (index * 1.8f), 0);
				cupGold.transform.parent = goGenerate.transform;
			} else if (index == 1) {
				GameObject cupSilver = (GameObject)Instantiate (silverCup);
				cupSilver.name = "cup" + index;
				cupSilver.transform.position = new Vector3 (cupX, 8.82f - (index * 1.8f), 0);
				cupSilver.transform.parent = goGenerate.transform;
			} else if (index == 2) {
				GameObject cupBronze = (GameObject)Instantiate (bronzeCup);
				cupBronze.name = "cup" + index;
				cupBronze.transform.position = new Vector3 (cupX, 8.82f - (index * 1.8f), 0);
				cupBronze.transform.parent = goGenerate.transform;
			}
			else {
				// Slots past the three cups show rank + 1 as text.
				GameObject cupOrder = new GameObject();
				cupOrder.name = "rankingOrder" + index;
				cupOrder.transform.position = new Vector3 (0.2f, 0.96f - (index * marginBottom), 0);
				cupOrder.AddComponent<GUIText>();
				cupOrder.guiText.text = (rank + 1).ToString();
				cupOrder.guiText.font = styleScore.font;
				cupOrder.guiText.fontSize = Mathf.RoundToInt (80 * Screen.width / UConstant.MASTER_WIDTH);
				cupOrder.transform.parent = goGenerate.transform;
			}
			
			// row
			GameObject row;
			// Even and odd slots alternate between the two row prefabs.
			if (index % 2 == 0) {
				row = (GameObject)Instantiate (rankingEven);
			} else {
				row = (GameObject)Instantiate (rankingOdd);
			}			
			// Slot 3 sits at world y 8.82 - 5.4 = 3.42, and its GUIText at viewport y 0.96 - 0.27
			// = 0.69. The two spacings must change together to stay aligned.
			row.transform.position = new Vector3 (0f, 8.82f - (index * 1.8f), 0);
			row.transform.localScale = new Vector3 (-1.14f, 1.21f, 1);
			row.transform.parent = goGenerate.transform;
			
			// avatar
			GameObject avatar = new GameObject();
			avatar.name = "rankingAvatar" + index;
			avatar.transform.position = new Vector3 (avatarX, 0.94f - (index * marginBottom), 0);
			avatar.transform.localScale = new Vector3(0.1f, 0.06f, 0);
			avatar.transform.parent = goGenerate.transform;
			// Runs as a coroutine so the page keeps drawing while each picture downloads.
			StartCoroutine(GetTexture(avatar, user.id));
			
			// username
			GameObject txtUsername = new GameObject();
			txtUsername.name = "rankingUsername" + index;
			txtUsername.transform.position = new Vector3 (usernameX, 0.98f - (index * marginBottom), 0);
			txtUsername.transform.parent = goGenerate.transform;
			txtUsername.AddComponent<GUIText>();
			txtUsername.guiText.text = user.name;
			txtUsername.guiText.fontSize = Mathf.RoundToInt (80 * Screen.width / UConstant.MASTER_WIDTH);
			
			// score
			GameObject txtScore = new GameObject();
			txtScore.name = "rankingScore" + index;
			txtScore.transform.position = new Vector3 (usernameX, 0.94f - (index * marginBottom), 0);
			txtScore.transform.parent = goGenerate.transform;
			txtScore.AddComponent<GUIText>();
			txtScore.guiText.text = user.score.ToString();
			txtScore.guiText.font = styleScore.font;
			txtScore.guiText.fontSize = Mathf.RoundToInt (60 * Screen.width / UConstant.MASTER_WIDTH);
		}
	}
	
	/// <summary>
	/// Yielding the WWW resumes once the download finishes, and only then is the GUITexture added.
	/// </summary>
	IEnumerator GetTexture(GameObject go, string username) {
		WWW url = new WWW("https://graph.facebook.com/" + username + "/picture?type=small");
		yield return url;
		
		print("Facebook Texture Retrieved");
		
		go.AddComponent<GUITexture>();
		go.guiTexture.texture = url.texture;
	}
	
	/// <summary>
	/// Maps a master-layout x or width to screen pixels.
	/// </summary>
	private float getScaleWidth(float w) {
		return w * ratioWidth;
	}
	
	private float getScaleHeight(float h) {
		return h * ratioHeight;
	}
}
