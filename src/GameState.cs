/// <summary>
/// Phases of a play session that GameManager steps through, plus the home screen's menu modes.
/// </summary>
public enum GameState
{
    STATE_TUTORIAL = 0,
    STATE_FLYING = 1,
    STATE_DEATH = 2,
    STATE_GAMEOVER = 3
};

public enum MenuState
{
    STATE_MAINMENU = 0,
    STATE_OPENSTORE = 1,
    STATE_SHAREFB = 2
};
