/*
 * Holds match-wide state for a two-player game in a lazily created singleton: player names,
 * scores, control schemes and fire sounds, plus the chosen level and round count. SelectLevel
 * starts a match and clears the scores, StartRound and RoundOver advance it, and LoadLevel returns
 * to stage selection once a player reaches the target score or otherwise loads the chosen level or
 * a random one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameController
{	
	public const int NUM_PLAYERS = 2;
	public const string RANDOM_LEVEL_TEXT = "- Random - ";
	public const string GAME_TITLE = "A False Sense of Self";
	
	public List<string> PlayerNames = new List<string>();
	public List<int> PlayerScores = new List<int>();
	public List<ControlScheme> PlayerControlScheme = new List<ControlScheme>();	
	public List<AudioClip> PlayerFireSounds = new List<AudioClip>();
	
	public LevelController CurrentLevel;
	
	public SoundEffects Sounds;
	
	private static GameController _Instance;
	
	/// <summary>
	/// Indices of the two most recently loaded random levels, oldest first, where -1 means none
	/// yet.
	/// </summary>
	private int[] lastLevels = new int[2];
	
	private GameController ()
	{
		for (int i = 1; i <= NUM_PLAYERS; ++i)
		{			
			PlayerNames.Add ("Player " + i);
			PlayerScores.Add (0);
			PlayerFireSounds.Add(null);
		}
		
		// Player one gets the keyboard and player two the first joystick; exactly two schemes are
		// added whatever NUM_PLAYERS holds.
		PlayerControlScheme.Add(new ControlScheme(ControllerScheme.Keyboard, 0));
		PlayerControlScheme.Add(new ControlScheme(ControllerScheme.Joystick, 0));

        for (int i = 0; i < NUM_PLAYERS; i++)
        {
            lastLevels[i] = -1;
        }

    }

    public string CurrentLevelName
    {
        get;
        private set;
    }

    public int NumberOfRounds
    {
        get;
        private set;
    }

    public int CurrentRound
    {
        get;
        private set;
    }

    /// <summary>
    /// Created on first access; the private constructor makes this the only way to get an instance.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameController();
            }

            return _Instance;
        }
    }

    public void LoadLevel()
    {

        if (IsGameOver)
        {
			Screen.lockCursor = false;
            Application.LoadLevel("StageSelect");
        }
        else
        {
			
			if (CurrentLevelName == RANDOM_LEVEL_TEXT)
        	{
				Screen.lockCursor = true;
				// The integer form of Random.Range excludes the upper bound, so randInt is always
				// a valid index into LevelNames.
				int randInt = UnityEngine.Random.Range(0, LevelManager.Instance.LevelNames.Count);
				// With three or more levels, the pick is re-rolled until it differs from both of
				// the last two. With two or fewer, repeats are allowed, since excluding two could
				// leave no choice.
				if(LevelManager.Instance.LevelNames.Count > 2)
				{
					while(randInt == lastLevels[0] || randInt == lastLevels[1])
					{
						randInt = UnityEngine.Random.Range(0, LevelManager.Instance.LevelNames.Count);
					}
				}
                Application.LoadLevel(LevelManager.Instance.LevelNames[randInt]);
                // Shifts the history so the newest pick is at index 1 and the older one at index
                // 0.
                lastLevels[0] = lastLevels[1];
                lastLevels[1] = randInt;
        	}
        	else
        	{
				Screen.lockCursor = true;
                Application.LoadLevel(CurrentLevelName);
        	}
        }
    }

	/// <summary>
	/// A strict majority of rounds: 5 rounds gives 3, 4 gives 3 and 1 gives 1.
	/// </summary>
	public int TargetScore { get { return NumberOfRounds / 2 + 1; } }

    public bool IsGameOver
    {
        get
        {			
            for (int i = 0; i < NUM_PLAYERS; ++i)
            {				
                if (PlayerScores[i] >= TargetScore)
                {
                    return true;
                }
            }
			
            return false;
        }
    }

    public int WinningPlayer
    {
        get
        {
            // Returns the lowest-index player at or above the target, or -1 if nobody has reached
            // it yet.
            for (int i = 0; i < NUM_PLAYERS; ++i)
            {	
                if (PlayerScores[i] >= TargetScore)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    public void SelectLevel(string name, int numberOfRounds)
    {
        this.CurrentLevelName = name;
        this.NumberOfRounds = numberOfRounds;
        this.CurrentRound = 0;

        for (int i = 0; i < NUM_PLAYERS; ++i)
        {
            PlayerScores[i] = 0;
        }
    }

    public void StartRound()
    {
        this.CurrentRound++;
    }

    public void RoundOver(int winningPlayer)
    {
        // winningPlayer must be 0 or 1, or the list index throws; the game-over check happens
        // later, through IsGameOver in LoadLevel.
        PlayerScores[winningPlayer]++;
    }
}
