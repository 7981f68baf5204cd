using UnityEngine;

/// <summary>
/// The player's selection, kept across scene loads, and the settings saved in PlayerPrefs.
/// </summary>
public static class Level {
	
	public static int freeride = 0;
	public static int map = 0;
	public static int level = 0;
	public static int vehicle = 0;
	
	/// <summary>
	/// 1 loads the gameplay again (restart, next level); 0 goes back to the main menu.
	/// </summary>
	public static int loadGame = 0;
	
	public static float GetSensitivity ()
	{
		return PlayerPrefs.GetFloat ("sensitivity", 1.25f);
	}
	
	/// <summary>
	/// 0 is km/h, 1 is mph.
	/// </summary>
	public static int GetSpeed ()
	{
		return PlayerPrefs.GetInt ("speed", 0);
	}
	
	/// <summary>
	/// 0 is tilt steering, 1 the steering buttons.
	/// </summary>
	public static int GetDrivingMode ()
	{
		return PlayerPrefs.GetInt ("driving_mode", 0);
	}
	
	/// <summary>
	/// The count of unlocked levels of a map is never lowered.
	/// </summary>
	public static void SetUnlockedLevels (int map, int count)
	{
		if (count > PlayerPrefs.GetInt ("unlocked_levels" + map.ToString (), 1))
			PlayerPrefs.SetInt ("unlocked_levels" + map.ToString (), count);
	}
	
	public static int GetTotalXp ()
	{
		return PlayerPrefs.GetInt ("total_xp", 0);
	}
	
	public static void SetTotalXp (int xp)
	{
		PlayerPrefs.SetInt ("total_xp", xp);
	}
}
