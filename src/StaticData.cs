using UnityEngine;

/// <summary>
/// Data kept across runs in PlayerPrefs.
/// </summary>
public static class StaticData
{
	public static bool TutorialCompleted
	{
		get { return PlayerPrefs.GetInt("TutorialCompleted") == 1; }
		set { PlayerPrefs.SetInt("TutorialCompleted", value ? 1 : 0); }
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
