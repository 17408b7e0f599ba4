/// <summary>
/// On/off switch for music and sound effects, saved in PlayerPrefs as its int value.
/// </summary>
public enum AudioState {
	turnOn,
	turnOff
}
