/*
 * Holds game-wide tuning values as compile-time constants: bird motion, scrolling ground and pipe
 * layout, the GUI reference size, button sizes for the home and game-over screens, and text for a
 * feed post. Because every member is const, each value is fixed when the game is built.
 */
using UnityEngine;

public static class UConstant {
	/// <summary>
	/// BIRD_X_FORCE is zero, so of the two force values only BIRD_Y_FORCE (10.2) is nonzero.
	/// </summary>
	public const float BIRD_Y_FORCE = 10.2f;
	public const float BIRD_X_FORCE = 0.0f;
	public const float BIRD_GRAVITY = 3.0f;
	public const float MOVING_SPEED = 4.4f;
	/// <summary>
	/// Two ground tiles, each GROUND_LENGHT long, are leapfrogged to fill the scroll.
	/// </summary>
	public const int GROUND_NUM = 2;
	/// <summary>
	/// Per the note above, the two tiles together span 2 × 30.68 = 61.36 units.
	/// </summary>
	public const float GROUND_LENGHT = 30.68f;
	public const float GROUND_Y = 0f;
	public const float GROUND_END = -10f;
	public const float GROUND_MOVING_SPEED = 3.5f;
	/// <summary>
	/// Six pipes 7 units apart span 6 × 7 = 42 units, against the 45 units from PIPES_START (15) to
	/// PIPES_END (-30).
	/// </summary>
	public const int PIPES_NUM = 6;
	public const int PIPES_DOWN_SPACING = 25;
	public const float PIPES_SPACING = 7f;
	/// <summary>
	/// The pipe height range is 5.5 − (−2.5) = 8 units wide.
	/// </summary>
	public const float PIPES_YMIN = -2.5f;
	public const float PIPES_YMAX = 5.5f;
	public const float PIPES_START = 15f;
	public const float PIPES_END = -30f;
	// GUI
	public const float MASTER_WIDTH  = 1536f;
	/// <summary>
	/// The reference size 1536 by 2048 reduces to a 3:4 ratio.
	/// </summary>
	public const float MASTER_HEIGHT = 2048f;

	// Rate & review ////////////////////////
	public const int RATE_GAME_COUNT = 5;
	public const string RATE_URL = "market://details?id=com.callalix.fattydragons";

	private const float BTN_SCALE = 1.3f;
	/// <summary>
	/// Button sizes are art sizes multiplied by BTN_SCALE (1.3). For example, 478 × 1.3 ≈ 621.4.
	/// </summary>
	public const float HOME_BTN_PLAY_W = 478 * BTN_SCALE;
	/// <summary>
	/// The play button is square, and the share, ranking and rate heights are all 185 × 1.3 =
	/// 240.5.
	/// </summary>
	public const float HOME_BTN_PLAY_H = 478 * BTN_SCALE;
	public const float HOME_BTN_SHARE_W = 351 * BTN_SCALE;
	public const float HOME_BTN_SHARE_H = 185 * BTN_SCALE;
	public const float HOME_BTN_RANKING_W = 324 * BTN_SCALE;
	public const float HOME_BTN_RANKING_H = 185 * BTN_SCALE;
	public const float HOME_BTN_RATE_W = 315 * BTN_SCALE;
	public const float HOME_BTN_RATE_H = 185 * BTN_SCALE;


	// GAME OVER SCENE
	public const float GAMEOVER_COPYRIGHT_W = 478;
	public const float GAMEOVER_COPYRIGHT_H = 68;
	
	/// <summary>
	/// Unlike the home buttons, game-over sizes are used as given, without BTN_SCALE.
	/// </summary>
	public const float GAMEOVER_BTN_REPLAY_W = 472;
	public const float GAMEOVER_BTN_REPLAY_H = 471;
	public const float GAMEOVER_BTN_HOME_W = 296;
	public const float GAMEOVER_BTN_HOME_H = 185;



	// currently, using for facebook feed
	public const string FEED_LINK          	= "https://play.google.com/store/apps/details?id=com.callalix.fattydragons";
	public const string FEED_NAME             = "FATTY DRAGON";
	public const string FEED_CAPTION          = "CAPTION";
	public const string FEED_DESCRIPTION      = "DESCRIPTION";
	public const string FEED_PICTURE          = "https://s3.mzstatic.com/us/r30/Purple/v4/de/1d/55/de1d55e9-12f3-044c-4e1b-c824e03d65cf/icon170x170.png";
	public const string FEED_MEDIA_SOURCE     = "";
	public const string FEED_ACTION_NAME      = "";
	public const string FEED_ACTION_LINK      = "";
	public const string FEED_REFERENCE        = "";
	
}
