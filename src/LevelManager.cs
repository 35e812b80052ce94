using System.Collections.Generic;

/// <summary>
/// Lazily created singleton, like GameController. LevelNames holds the scene name of every level.
/// </summary>
public class LevelManager
{
	private static LevelManager _Instance;
	
	public List<string> LevelNames = new List<string>();
	
	private LevelManager()
	{
		LevelNames.Add("Level1");
		LevelNames.Add("Level2");
		LevelNames.Add("Level3");
	}
	
	public static LevelManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new LevelManager();
			}
			
			return _Instance;
		}
	}
}
