/// <summary>
/// Whether the player has been asked to review the game, saved in PlayerPrefs as its int value.
/// </summary>
public enum ReviewState {
	Off,
	On
}
