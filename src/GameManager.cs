using UnityEngine;
using System.Reflection;

/// <summary>
/// Keeps the saved player data, the joystick and the game state; lives on the same object as
/// PlayerController.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public enum GameState { Gameplay, Pause, Win, Lose }

	/// <summary>
	/// Saved in PlayerPrefs, one key a field. GameMode 0 is the story, any other value survival.
	/// </summary>
	public class PlayerInfo
	{
		public int XP;
		public int PLEVEL = 1;
		public int PENERGY;
		public int PHEALTH;
		public int PFOOD;
		public int PWATER;
		public int LevelCurrent = 1;
		public int GameMode;
		public int allyAmount;
		public int childAmount;
		public int xpCurrency;
	}

	public PlayerInfo playerInfo = new PlayerInfo();
	public GameState gameState;
	/// <summary>The on-screen joystick: x turns, y goes forward and back, each -1 to 1.</summary>
	public Vector2 JoyPos;
	public GameObject screenPause;
	public GameObject tutorial;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		tutorial.SetActive(!StaticData.TutorialCompleted);
	}

	/// <summary>
	/// A new player keeps the defaults of PlayerInfo: level 1, mission 1, the story.
	/// </summary>
	public void LoadPlayerData()
	{
		playerInfo = new PlayerInfo();
		foreach(FieldInfo field in typeof(PlayerInfo).GetFields())
			field.SetValue(playerInfo, PlayerPrefs.GetInt(field.Name, (int)field.GetValue(playerInfo)));
	}

	public void SavePlayerData()
	{
		foreach(FieldInfo field in typeof(PlayerInfo).GetFields())
			PlayerPrefs.SetInt(field.Name, (int)field.GetValue(playerInfo));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// "Pause" stops gameplay and "Play" resumes it; a run that is won or lost stays over.
	/// </summary>
	public void ChangeState(string state)
	{
		if(state == "Pause" && gameState == GameState.Gameplay)
			gameState = GameState.Pause;
		else if(state == "Play" && gameState == GameState.Pause)
			gameState = GameState.Gameplay;
	}

	/// <summary>
	/// Pays the mission's gold, 100 for each mission number, and saves the next mission; 15 is
	/// the last.
	/// </summary>
	public void Win()
	{
		playerInfo.xpCurrency += playerInfo.LevelCurrent * 100;
		if(playerInfo.LevelCurrent < 15)
			playerInfo.LevelCurrent ++;
		SavePlayerData();
		gameState = GameState.Win;
	}

	public void Lose()
	{
		gameState = GameState.Lose;
	}

	public void SaveTutor()
	{
		SavePlayerData();
	}
}
