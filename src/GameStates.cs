// Where the player is in the game: set as each screen opens.
public enum GameStates
{
	INTRO,
	CHAPTER_SELECT,
	LEVEL_SELECT,
	GAME_PLAY,
	GAME_PAUSE,
	GAME_WIN,
	GAME_LOSE,
	STORE,
	ACADEMY_PAGE
}
