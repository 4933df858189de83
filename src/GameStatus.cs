/// <summary>
/// State of a level; a level starts in Main.
/// </summary>
public enum GameStatus {
	Main,
	Pause,
	LevelFailed,
	LevelCompleted
}
