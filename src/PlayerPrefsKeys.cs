/// <summary>
/// Shared string names under which the music setting, the tap input mode and the saved kill count
/// are stored.
/// </summary>
public static class PlayerPrefsKeys
{
	public static readonly string MusicEnabledKey = "MusicEnabled";
	public static readonly string InputModeTapKey = "InputModeTap";
	public static readonly string SavedZombieKillCountKey = "SavedZombieKillCount";
}
