/*
 * Runs the pre-game menu as a state machine drawn with immediate-mode GUI: stage and round choice,
 * per-player control setup, then recording each player's fire sound from the microphone before
 * asking GameController to load the level. Awake fills the option lists and seeds the selections
 * from static last-used indices and from the GameController's current control schemes. OnGUI runs
 * every GUI pass, draws the background and title, then dispatches on menuState; buttons only
 * change menuState, so the next pass draws the next screen. Recorded clips go straight into
 * gameController.PlayerFireSounds, get faded at both ends and are previewed through
 * MultiAudioListener.PlayAmplifiedSound.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectMenu : MonoBehaviour 
{
	// don't accidently record "button mash" noise
	public const float NAME_RECORDING_LENGTH = 1.0F;
	
	// constants for rendering
	public const int LEVELS_PER_ROW = 2;
	
	
    /// <summary>
    /// Slider range for look sensitivity; MIN_SENSITIVITY is also read by cleanAudioClip as its
    /// fade length in seconds.
    /// </summary>
    public const float MIN_SENSITIVITY = 0.1F;
    public const float MAX_SENSITIVITY = 4F;
	/// <summary>
	/// Centered widgets use x = (Screen.width - WIDTH)/2 + X_OFFSET, so every X_OFFSET of 0 means
	/// exactly centered.
	/// </summary>
	public const int TITLE_LABEL_X_OFFSET = 0;
	public const int TITLE_LABEL_Y_OFFSET = 10;
	public const int TITLE_LABEL_WIDTH = 1000;
	public const int TITLE_LABEL_HEIGHT = 105;
	
	public const int LEVEL_BAR_X_OFFSET = 0;
	public const int LEVEL_BAR_Y_OFFSET = 200;
	public const int LEVEL_BAR_WIDTH = 1000;
	public const int LEVEL_BAR_HEIGHT = 40;
	
	/// <summary>
	/// The round bar's y is counted up from the bottom edge: y = Screen.height - 60 - 145, so on a
	/// 720-pixel screen it sits at 515.
	/// </summary>
	public const int ROUND_BAR_X_OFFSET = 0;
	// y offset is calculated dynamically for
	// the control bar
	public const int ROUND_BAR_Y_OFFSET = 145;
	public const int ROUND_BAR_WIDTH = 800;
	public const int ROUND_BAR_HEIGHT = 60;
	
	/// <summary>
	/// The Controls button is placed from the bottom-left corner and the Play button from the
	/// bottom-right, both 20 pixels in from the edges.
	/// </summary>
	public const int CONTROL_BUTTON_X_OFFSET = 20;
	public const int CONTROL_BUTTON_Y_OFFSET = 20;
	public const int CONTROL_BUTTON_WIDTH = 280;
	public const int CONTROL_BUTTON_HEIGHT = 85;
	
	public const int PLAY_BUTTON_X_OFFSET = 20;
	public const int PLAY_BUTTON_Y_OFFSET = 20;
	public const int PLAY_BUTTON_WIDTH = 280;
	public const int PLAY_BUTTON_HEIGHT = 85;
	
	/// <summary>
	/// Player 1 block, top to bottom: title at 180, scheme toolbar at 240, horizontal sensitivity
	/// at 310, vertical at 340, invert toggles at 370. Labels are drawn at Screen.width/2 - 400 and
	/// sliders at Screen.width/2, so each label and its slider share a row.
	/// </summary>
	public const int PLAYER0_LABEL_X_OFFSET = 0;
	public const int PLAYER0_LABEL_Y_OFFSET = 180;
	public const int PLAYER0_LABEL_WIDTH = 400;
	public const int PLAYER0_LABEL_HEIGHT = 60;
   
	public const int PLAYER0_BAR_X_OFFSET = 0;
	public const int PLAYER0_BAR_Y_OFFSET = 240;
	public const int PLAYER0_BAR_WIDTH = 800;
	public const int PLAYER0_BAR_HEIGHT = 60;

    public const int LABEL0_XMOUSE_X_OFFSET = 0;
    public const int LABEL0_XMOUSE_Y_OFFSET = 310;
    public const int LABEL0_XMOUSE_WIDTH = 400;
    public const int LABEL0_XMOUSE_HEIGHT = 30;

	public const int PLAYER0_XMOUSE_X_OFFSET = 0;
    public const int PLAYER0_XMOUSE_Y_OFFSET = 310;
    public const int PLAYER0_XMOUSE_WIDTH = 400;
    public const int PLAYER0_XMOUSE_HEIGHT = 30;

	public const int PLAYER0_XINVERT_X_OFFSET = 0;
	public const int PLAYER0_XINVERT_Y_OFFSET = 370;
	public const int PLAYER0_XINVERT_WIDTH = 400;
	public const int PLAYER0_XINVERT_HEIGHT = 30;

	public const int LABEL0_YMOUSE_X_OFFSET = 0;
    public const int LABEL0_YMOUSE_Y_OFFSET = 340;
    public const int LABEL0_YMOUSE_WIDTH = 400;
    public const int LABEL0_YMOUSE_HEIGHT = 30;

	public const int PLAYER0_YMOUSE_X_OFFSET = 0;
    public const int PLAYER0_YMOUSE_Y_OFFSET = 340;
    public const int PLAYER0_YMOUSE_WIDTH = 400;
    public const int PLAYER0_YMOUSE_HEIGHT = 30;
	
	public const int PLAYER0_YINVERT_X_OFFSET = 0;
	public const int PLAYER0_YINVERT_Y_OFFSET = 370;
	public const int PLAYER0_YINVERT_WIDTH = 400;
	public const int PLAYER0_YINVERT_HEIGHT = 30;
	
	/// <summary>
	/// Player 2 block repeats the player 1 layout 220 pixels lower.
	/// </summary>
	public const int PLAYER1_LABEL_X_OFFSET = 0;
	public const int PLAYER1_LABEL_Y_OFFSET = 400;
	public const int PLAYER1_LABEL_WIDTH = 400;
	public const int PLAYER1_LABEL_HEIGHT = 60;
   
	public const int PLAYER1_BAR_X_OFFSET = 0;
	public const int PLAYER1_BAR_Y_OFFSET = 460;
	public const int PLAYER1_BAR_WIDTH = 800;
	public const int PLAYER1_BAR_HEIGHT = 60;

    public const int LABEL1_XMOUSE_X_OFFSET = 0;
    public const int LABEL1_XMOUSE_Y_OFFSET = 530;
    public const int LABEL1_XMOUSE_WIDTH = 400;
    public const int LABEL1_XMOUSE_HEIGHT = 30;

	public const int PLAYER1_XMOUSE_X_OFFSET = 0;
    public const int PLAYER1_XMOUSE_Y_OFFSET = 530;
    public const int PLAYER1_XMOUSE_WIDTH = 400;
    public const int PLAYER1_XMOUSE_HEIGHT = 30;
	
	public const int PLAYER1_XINVERT_X_OFFSET = 0;
	public const int PLAYER1_XINVERT_Y_OFFSET = 590;
	public const int PLAYER1_XINVERT_WIDTH = 400;
	public const int PLAYER1_XINVERT_HEIGHT = 30;
	
	public const int LABEL1_YMOUSE_X_OFFSET = 0;
    public const int LABEL1_YMOUSE_Y_OFFSET = 560;
    public const int LABEL1_YMOUSE_WIDTH = 400;
    public const int LABEL1_YMOUSE_HEIGHT = 30;

	public const int PLAYER1_YMOUSE_X_OFFSET = 0;
    public const int PLAYER1_YMOUSE_Y_OFFSET = 560;
    public const int PLAYER1_YMOUSE_WIDTH = 400;
    public const int PLAYER1_YMOUSE_HEIGHT = 30;
	
	public const int PLAYER1_YINVERT_X_OFFSET = 0;
	public const int PLAYER1_YINVERT_Y_OFFSET = 590;
	public const int PLAYER1_YINVERT_WIDTH = 400;
	public const int PLAYER1_YINVERT_HEIGHT = 30;
	
	/// <summary>
	/// Back button is centered horizontally and 20 pixels above the bottom edge.
	/// </summary>
	public const int BACK_BUTTON_X_OFFSET = 0;
	public const int BACK_BUTTON_Y_OFFSET = 20;
	public const int BACK_BUTTON_WIDTH = 280;
	public const int BACK_BUTTON_HEIGHT = 85;
	
	// presentation ie state machine state
	private MenuState menuState;

	/// <summary>
	/// Cached in Awake; every control scheme, level choice and recorded clip is read from or
	/// written to this shared controller.
	/// </summary>
	private GameController gameController;
	
	// are we currently doing audio?
	private RecordState recordState;
	
	// time we last recorded locally anyway
	private float recordStart;
	
	// which player we are currently recording
	private int recordingPlayerIndex;
	
	// the name and settings lists of the avialable
	// values (populate in Awake()). option displayed to user is
	// value of index and value is info to pass to levelController (or GameController)
	private List<string> levelNames = new List<string>();
	/// <summary>
	/// roundStrings and roundNumbers are parallel: the toolbar shows roundStrings[i] and
	/// SelectLevel receives roundNumbers[i].
	/// </summary>
	private List<string> roundStrings = new List<string>();
	private List<int> roundNumbers = new List<int>();
	/// <summary>
	/// Toolbar index maps to a scheme: 0 keyboard, 1 joystick 0, 2 joystick 1, matching the switch
	/// in ShowControllerMenu.
	/// </summary>
	private List<string> controlStrings = new List<string>();
	
	// the indecies of the various values the player player has currently selected
	// LevelSelect is in context of the locally-global level list
	private int selectedLevel;
	private int selectedRoundIndex;
	
	// controls list
	private int selectedControl0;
	/// <summary>
	/// Player 2 starts on 1 so the two players begin on different schemes when Awake finds no
	/// match.
	/// </summary>
	private int selectedControl1 = 1;
	
	/// <summary>
	/// Static so the choices outlive this menu object: BeginGame writes them and the next
	/// instance's Awake reads them back.
	/// </summary>
	private static int lastSelectedLevel;
	private static int lastSelectedRoundIndex = 0;

	// has the microphone been started once already
	private bool micWarmmed;

	
	// Use this for initialization
	void Awake()
	{
		// GameController.Instance must already exist when this Awake runs.
		gameController = GameController.Instance;
		
		selectedRoundIndex = lastSelectedRoundIndex;
		selectedLevel = lastSelectedLevel;
		
		// Maps player 1's stored scheme to its toolbar index; a joystick index other than 0 or 1
		// leaves the default 0.
		ControlScheme scheme0 = gameController.PlayerControlScheme[0];
		
        if (scheme0.MyControlScheme == ControllerScheme.Keyboard)
        {
            selectedControl0 = 0;
        }
        else if ((scheme0.MyControlScheme == ControllerScheme.Joystick) && (scheme0.JoystickIndex == 0))  {
            selectedControl0 = 1;
        }
        else if ((scheme0.MyControlScheme == ControllerScheme.Joystick) && (scheme0.JoystickIndex == 1)) {
            selectedControl0 = 2;
        }
        
        // Same mapping for player 2; an unmatched scheme keeps the default 1.
        ControlScheme scheme1 = gameController.PlayerControlScheme[1];
		
        if (scheme1.MyControlScheme == ControllerScheme.Keyboard)
        {
            selectedControl1 = 0;
        }
        else if ((scheme1.MyControlScheme == ControllerScheme.Joystick) && (scheme1.JoystickIndex == 0))  {
            selectedControl1 = 1;
        }
        else if ((scheme1.MyControlScheme == ControllerScheme.Joystick) && (scheme1.JoystickIndex == 1)) {
            selectedControl1 = 2;
        }
		
		// populate level name list 
		levelNames.Add(GameController.RANDOM_LEVEL_TEXT);
		// Index 0 is the random-level entry, so LevelManager's names start at index 1 of this
		// list.
		foreach(string levelName in LevelManager.Instance.LevelNames)
		{
			levelNames.Add(levelName);
		}
		
		// setup round strings and associate their values
		roundStrings.Add("Sudden Death");
		roundStrings.Add("Best of 3");
		roundStrings.Add("Best of 5");
		// Must stay in step with roundStrings: Sudden Death is 1 round, Best of 3 is 3, Best of 5
		// is 5.
		roundNumbers.Add (1);
		roundNumbers.Add(3);
		roundNumbers.Add(5);
		
		// populate control schems
		controlStrings.Add("Keyboard");
		controlStrings.Add("Joystick 1");
		// The toolbar offers "Joystick 2" only when more than one joystick name is reported, so it
		// has two or three entries.
		if(Input.GetJoystickNames().Length > 1)
		{
			controlStrings.Add("Joystick 2");
		}
	}
	
	void OnGUI()
	{
		// Styles are initialized inside every GUI pass before any of them is used.
		GUIStyles.InitializeStyles();
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height),string.Empty, GUIStyles.MenuBackgroundStyle);
		
		// Font size is width/950*96 clamped to [32, 96]: 1280 wide gives 129, clamped to 96; 640
		// gives 64; 300 gives 30, raised to 32.
		GUIStyles.TitleLabelStyle.fontSize = Mathf.Max(Mathf.Min((int)(Screen.width / 950f * 96), 96), 32);
		GUI.Label(new Rect((Screen.width - TITLE_LABEL_WIDTH)/2 + TITLE_LABEL_X_OFFSET,TITLE_LABEL_Y_OFFSET,TITLE_LABEL_WIDTH,TITLE_LABEL_HEIGHT),GameController.GAME_TITLE, GUIStyles.TitleLabelStyle);
		
		switch(menuState)
		{
			case MenuState.StageSelect:
			ShowStageSelectMenu();
			break;
			
			case MenuState.Controller:
			ShowControllerMenu();
			break;
			
			case MenuState.RecordAudio:
			// if there are no microphone devices
			// then discard this controller and load the next scene -- it's mandatory
			if(Microphone.devices.Length == 0)
			{
				// BeginGame sets menuState to Ready, but ShowRecordAudioMenu below still draws
				// once in this same pass.
				BeginGame();
			}
			else if(!micWarmmed)
			{
				// Starts a 1-second, non-looping capture at 44100 Hz and discards the returned
				// clip; micWarmmed keeps this from running again on later GUI passes.
				Microphone.Start(Microphone.devices[0], false, (int)NAME_RECORDING_LENGTH, 44100);
				micWarmmed = true;
			}
			ShowRecordAudioMenu();
			break;
			
			case MenuState.Ready:
			//Nothing to render, waiting for level to actually load
			break;
		}
	}
	
	

	// send request to level loader and switch to splash screen
	private void BeginGame()
	{
		// Set first so later GUI passes draw nothing while the level loads.
		menuState = MenuState.Ready;
        // Saved into the statics so a later menu instance restores these selections.
        lastSelectedRoundIndex = selectedRoundIndex;
        lastSelectedLevel = selectedLevel;
        gameController.LoadLevel();
	}
	
	private void ShowStageSelectMenu()
	{
		// Two columns unless there is only one entry.
		int numColumns = Mathf.Min(levelNames.Count,LEVELS_PER_ROW);
		
		// Grid height is 40*(count/2 + 1): five entries (random plus four levels) give 5/2 = 2,
		// plus 1, so 3 rows and 120 pixels.
		selectedLevel = GUI.SelectionGrid(new Rect((Screen.width - LEVEL_BAR_WIDTH)/2 + LEVEL_BAR_X_OFFSET,LEVEL_BAR_Y_OFFSET,LEVEL_BAR_WIDTH,LEVEL_BAR_HEIGHT*(levelNames.Count/LEVELS_PER_ROW + 1)),
										selectedLevel,levelNames.ToArray(),numColumns,GUIStyles.ButtonStyle);
	    selectedRoundIndex = GUI.Toolbar(new Rect((Screen.width - ROUND_BAR_WIDTH)/2 + ROUND_BAR_X_OFFSET, Screen.height - ROUND_BAR_HEIGHT - ROUND_BAR_Y_OFFSET, ROUND_BAR_WIDTH, ROUND_BAR_HEIGHT),
										selectedRoundIndex,roundStrings.ToArray(),GUIStyles.ButtonStyle);
		if(GUI.Button(new Rect(CONTROL_BUTTON_X_OFFSET,
						Screen.height - CONTROL_BUTTON_HEIGHT - CONTROL_BUTTON_Y_OFFSET,CONTROL_BUTTON_WIDTH,CONTROL_BUTTON_HEIGHT),
			"Controls",GUIStyles.ButtonStyle))
		{
			menuState = MenuState.Controller;
		}
		
		if(GUI.Button(new Rect(Screen.width - PLAY_BUTTON_WIDTH - PLAY_BUTTON_X_OFFSET,
						Screen.height - PLAY_BUTTON_HEIGHT - PLAY_BUTTON_Y_OFFSET,PLAY_BUTTON_WIDTH,PLAY_BUTTON_HEIGHT),
			"Play",GUIStyles.ButtonStyle))
		{
            // Passes the level name, which may be the random-level text, and the round count, then
            // moves on to recording.
            gameController.SelectLevel(this.levelNames[selectedLevel], roundNumbers[selectedRoundIndex]);
			menuState = MenuState.RecordAudio;
		}
	}
	
	private void ShowControllerMenu()
	{
		// Widgets return edited copies of the current values; all of them are written back to
		// gameController at the end of the method.
		int newControl0 = selectedControl0;
        int newControl1 = selectedControl1;
        float newXCameraSensitivity0 = gameController.PlayerControlScheme[0].XCameraSensitivity;
        float newYCameraSensitivity0 = gameController.PlayerControlScheme[0].YCameraSensitivity;
        bool newXInvert0 = gameController.PlayerControlScheme[0].XInvert;
		bool newYInvert0 = gameController.PlayerControlScheme[0].YInvert; 
        float newXCameraSensitivity1 = gameController.PlayerControlScheme[1].XCameraSensitivity;
        float newYCameraSensitivity1 = gameController.PlayerControlScheme[1].YCameraSensitivity;
        bool newXInvert1 = gameController.PlayerControlScheme[1].XInvert;
		bool newYInvert1 = gameController.PlayerControlScheme[1].YInvert;
		
		GUI.Label(new Rect((Screen.width - PLAYER0_LABEL_WIDTH)/2 + PLAYER0_LABEL_X_OFFSET,PLAYER0_LABEL_Y_OFFSET,PLAYER0_LABEL_WIDTH,PLAYER0_LABEL_HEIGHT),"Player 1 Controls",GUIStyles.NormalLabelStyle);
	    newControl0 = GUI.Toolbar(new Rect((Screen.width - PLAYER0_BAR_WIDTH)/2 + PLAYER0_BAR_X_OFFSET, PLAYER0_BAR_Y_OFFSET, PLAYER0_BAR_WIDTH, PLAYER0_BAR_HEIGHT),
										newControl0,controlStrings.ToArray(),GUIStyles.ButtonStyle);
        // Keeps the two players on different schemes: if player 1 picks player 2's entry, player 2
        // moves to 1, or to 0 when the pick was 1. For example, player 1 choosing 1 while player 2
        // has 1 moves player 2 to 0.
        if (newControl0 == newControl1)
        { 
            newControl1 = (newControl0 == 0) ? 1 : 0;
        }
        // The label shows at most the first three characters of the float's text: 1.2345 shows
        // "1.2", 4 shows "4".
        string newSensitivity = newXCameraSensitivity0.ToString().Substring(0, Mathf.Min(3,newXCameraSensitivity0.ToString().Length)); 
        GUI.Label(new Rect(Screen.width / 2 - 400 + LABEL0_XMOUSE_X_OFFSET, LABEL0_XMOUSE_Y_OFFSET, LABEL0_XMOUSE_WIDTH, LABEL0_XMOUSE_HEIGHT), "Horiz Look Sensitivity " + newSensitivity, GUIStyles.NormalLabelStyle);
        newSensitivity = newYCameraSensitivity0.ToString().Substring(0, Mathf.Min(3, newYCameraSensitivity0.ToString().Length));
        GUI.Label(new Rect(Screen.width / 2 - 400 + LABEL0_YMOUSE_X_OFFSET, LABEL0_YMOUSE_Y_OFFSET, LABEL0_YMOUSE_WIDTH, LABEL0_YMOUSE_HEIGHT), "Vert Look Sensitivity " + newSensitivity, GUIStyles.NormalLabelStyle);
        newXCameraSensitivity0 = GUI.HorizontalSlider(new Rect(Screen.width / 2 + PLAYER0_XMOUSE_X_OFFSET, PLAYER0_XMOUSE_Y_OFFSET, PLAYER0_XMOUSE_WIDTH, PLAYER0_XMOUSE_HEIGHT), newXCameraSensitivity0, MIN_SENSITIVITY, MAX_SENSITIVITY);
        newYCameraSensitivity0 = GUI.HorizontalSlider(new Rect(Screen.width / 2 + PLAYER0_YMOUSE_X_OFFSET, PLAYER0_YMOUSE_Y_OFFSET, PLAYER0_YMOUSE_WIDTH, PLAYER0_YMOUSE_HEIGHT), newYCameraSensitivity0, MIN_SENSITIVITY, MAX_SENSITIVITY);
        newXInvert0 = GUI.Toggle(new Rect(Screen.width / 2 - 400 + PLAYER0_XINVERT_X_OFFSET, PLAYER0_XINVERT_Y_OFFSET, PLAYER0_XINVERT_WIDTH, PLAYER0_XINVERT_HEIGHT), newXInvert0, "Invert X Axis",GUIStyles.ToggleStyle);
        newYInvert0 = GUI.Toggle(new Rect(Screen.width / 2 + PLAYER0_YINVERT_X_OFFSET, PLAYER0_YINVERT_Y_OFFSET, PLAYER0_YINVERT_WIDTH, PLAYER0_YINVERT_HEIGHT), newYInvert0, "Invert Y Axis",GUIStyles.ToggleStyle);
		
		GUI.Label(new Rect((Screen.width - PLAYER1_LABEL_WIDTH)/2 + PLAYER1_LABEL_X_OFFSET,PLAYER1_LABEL_Y_OFFSET,PLAYER1_LABEL_WIDTH,PLAYER1_LABEL_HEIGHT),"Player 2 Controls",GUIStyles.NormalLabelStyle);
	    newControl1 = GUI.Toolbar(new Rect((Screen.width - PLAYER1_BAR_WIDTH)/2 + PLAYER1_BAR_X_OFFSET, PLAYER1_BAR_Y_OFFSET, PLAYER1_BAR_WIDTH, PLAYER1_BAR_HEIGHT),
										newControl1,controlStrings.ToArray(),GUIStyles.ButtonStyle);
        // Second collision check, after player 2's toolbar; here player 1 is the one moved aside.
        if (newControl0 == newControl1)
        {
            newControl0 = (newControl1 == 0) ? 1 : 0;
        }

        newSensitivity = newXCameraSensitivity1.ToString().Substring(0, Mathf.Min(3,newXCameraSensitivity1.ToString().Length)); 
        GUI.Label(new Rect(Screen.width / 2 - 400 + LABEL1_XMOUSE_X_OFFSET, LABEL1_XMOUSE_Y_OFFSET, LABEL1_XMOUSE_WIDTH, LABEL1_XMOUSE_HEIGHT), "Horiz Look Sensitivity " + newSensitivity, GUIStyles.NormalLabelStyle);
        newSensitivity = newYCameraSensitivity1.ToString().Substring(0, Mathf.Min(3, newYCameraSensitivity1.ToString().Length));
        GUI.Label(new Rect(Screen.width / 2 - 400 + LABEL1_YMOUSE_X_OFFSET, LABEL1_YMOUSE_Y_OFFSET, LABEL1_YMOUSE_WIDTH, LABEL1_YMOUSE_HEIGHT), "Vert Look Sensitivity " + newSensitivity, GUIStyles.NormalLabelStyle);
        newXCameraSensitivity1 = GUI.HorizontalSlider(new Rect(Screen.width / 2 + PLAYER1_XMOUSE_X_OFFSET, PLAYER1_XMOUSE_Y_OFFSET, PLAYER1_XMOUSE_WIDTH, PLAYER1_XMOUSE_HEIGHT), newXCameraSensitivity1, MIN_SENSITIVITY, MAX_SENSITIVITY);
        newYCameraSensitivity1 = GUI.HorizontalSlider(new Rect(Screen.width / 2 + PLAYER1_YMOUSE_X_OFFSET, PLAYER1_YMOUSE_Y_OFFSET, PLAYER1_YMOUSE_WIDTH, PLAYER1_YMOUSE_HEIGHT), newYCameraSensitivity1, MIN_SENSITIVITY, MAX_SENSITIVITY);
        newXInvert1 = GUI.Toggle(new Rect(Screen.width / 2 - 400 + PLAYER1_XINVERT_X_OFFSET, PLAYER1_XINVERT_Y_OFFSET, PLAYER1_XINVERT_WIDTH, PLAYER1_XINVERT_HEIGHT), newXInvert1, "Invert X Axis",GUIStyles.ToggleStyle);
        newYInvert1 = GUI.Toggle(new Rect(Screen.width / 2 + PLAYER1_YINVERT_X_OFFSET, PLAYER1_YINVERT_Y_OFFSET, PLAYER1_YINVERT_WIDTH, PLAYER1_YINVERT_HEIGHT), newYInvert1, "Invert Y Axis",GUIStyles.ToggleStyle);

        if (GUI.Button(new Rect((Screen.width - BACK_BUTTON_WIDTH)/2 + BACK_BUTTON_X_OFFSET,   Screen.height - BACK_BUTTON_HEIGHT - BACK_BUTTON_Y_OFFSET,BACK_BUTTON_WIDTH,BACK_BUTTON_HEIGHT),
			"Back",GUIStyles.ButtonStyle))
		{
			menuState = MenuState.StageSelect;
		}
		
		// A new ControlScheme is built only when the index changed; the sensitivity and invert
		// values read at the top are then written onto it, so they carry over to the new scheme.
		if (selectedControl0 != newControl0)
        {
            selectedControl0 = newControl0;
            switch (selectedControl0)
            {
                case 0:
                    gameController.PlayerControlScheme[0] = new ControlScheme(ControllerScheme.Keyboard, 0);
                    break;
                case 1:
                    gameController.PlayerControlScheme[0] = new ControlScheme(ControllerScheme.Joystick, 0);
                    break;
                case 2:
                    gameController.PlayerControlScheme[0] = new ControlScheme(ControllerScheme.Joystick, 1);
                    break;
            }
        }
        // These writes happen on every GUI pass, including the pass in which Back was pressed.
        gameController.PlayerControlScheme[0].XCameraSensitivity = newXCameraSensitivity0;
        gameController.PlayerControlScheme[0].YCameraSensitivity = newYCameraSensitivity0;
        gameController.PlayerControlScheme[0].XInvert = newXInvert0;
		gameController.PlayerControlScheme[0].YInvert = newYInvert0;

        if (selectedControl1 != newControl1)
        {
            selectedControl1 = newControl1;
            switch (selectedControl1)
            {
                case 0:
                    gameController.PlayerControlScheme[1] = new ControlScheme(ControllerScheme.Keyboard, 0);
                    break;
                case 1:
                    gameController.PlayerControlScheme[1] = new ControlScheme(ControllerScheme.Joystick, 0);
                    break;
                case 2:
                    gameController.PlayerControlScheme[1] = new ControlScheme(ControllerScheme.Joystick, 1);
                    break;
            }
        }
        gameController.PlayerControlScheme[1].XCameraSensitivity = newXCameraSensitivity1;
        gameController.PlayerControlScheme[1].YCameraSensitivity = newYCameraSensitivity1;
        gameController.PlayerControlScheme[1].XInvert = newXInvert1;
		gameController.PlayerControlScheme[1].YInvert = newYInvert1;
    }
	
	private void ShowRecordAudioMenu()
	{
		// drawPoint starts 22% of the screen height above center and moves down as each row is
		// drawn.
		Vector2 screenCenter = new Vector2(Screen.width/2,Screen.height/2);
		Vector2 drawPoint = new Vector2(screenCenter.x,screenCenter.y - Screen.height * 0.22f);

        float labelHeight = 95;
        float buttonX = 280;
        float buttonY = 85;
        GUIStyle titleStyle = GUIStyles.MediumLabelStyle;
        // On screens under 700 high or 900 wide everything shrinks to 60%: labels 57 pixels,
        // buttons 168 by 51.
        if (Screen.height < 700 || Screen.width < 900)
        {
            titleStyle = GUIStyles.NormalLabelStyle;
            labelHeight *= 0.6f;
            buttonX *= 0.6f;
            buttonY *= 0.6f;
            drawPoint.y = screenCenter.y - Screen.height * 0.22f;
        }
				
		GUI.Label(centerRectAtPoint(new Vector2(screenCenter.x,drawPoint.y),Screen.width,labelHeight*1.5f),"Record Your Sound Effect", titleStyle);
		drawPoint.y += labelHeight;
		
		// Player columns are centered at a quarter and three quarters of the screen width.
		GUI.Label(centerRectAtPoint(new Vector2(screenCenter.x - Screen.width/4,drawPoint.y),Screen.width/2,labelHeight),"Player 1",titleStyle);
		GUI.Label(centerRectAtPoint(new Vector2(screenCenter.x + Screen.width/4,drawPoint.y),Screen.width/2,labelHeight),"Player 2",titleStyle);
		drawPoint.y += labelHeight;
		
		switch(recordState)
		{
			// Record and Test buttons only appear while idle; during a recording the progress bar
			// replaces them.
			case RecordState.Ready:
			// the start and stop recording buttons
			if(GUI.Button(centerRectAtPoint(new Vector2(screenCenter.x - Screen.width/4,drawPoint.y),buttonX,buttonY),"Record",GUIStyles.ButtonStyle))
			{
				// recordStart is the reference for the progress bar and for ending the capture in
				// the Recording case.
				recordState = RecordState.Recording;
				recordStart = Time.time;
				
				// stop background music
				MusicLoop.MusicInstance.Pause();
				
				// actually record
				gameController.PlayerFireSounds[0] = Microphone.Start(Microphone.devices[0], false, (int)Mathf.Ceil(NAME_RECORDING_LENGTH), 44100);
				
				// Tells the Recording case which slot to fade and preview once the capture ends.
				recordingPlayerIndex = 0;
			}
			
			// Same sequence as player 1, writing into slot 1; both capture from the first
			// microphone device.
			if(GUI.Button(centerRectAtPoint(new Vector2(screenCenter.x + Screen.width/4,drawPoint.y),buttonX,buttonY),"Record",GUIStyles.ButtonStyle))
			{
				recordState = RecordState.Recording;
				recordStart = Time.time;
				
				// stop background music
				MusicLoop.MusicInstance.Pause();
				
				// actually record
				gameController.PlayerFireSounds[1] = Microphone.Start(Microphone.devices[0], false, (int)Mathf.Ceil(NAME_RECORDING_LENGTH), 44100);
				
				recordingPlayerIndex = 1;
			}
			
			// Moves down one row so the Test buttons sit below the Record buttons.
			drawPoint.y += labelHeight;

			// buttons to test the sounds
			if(GUI.Button(centerRectAtPoint(new Vector2(screenCenter.x - Screen.width/4,drawPoint.y),buttonX,buttonY),"Test",GUIStyles.ButtonStyle))
			{
				// fire audio in global channel
				MultiAudioListener.PlayAmplifiedSound(gameController.PlayerFireSounds[0],"player1fire");
			}
			
			// Each player previews on a separate channel name, so replaying one restarts only that
			// channel's source.
			if(GUI.Button(centerRectAtPoint(new Vector2(screenCenter.x + Screen.width/4,drawPoint.y),buttonX,buttonY),"Test",GUIStyles.ButtonStyle))
			{
				// fire audio 
				MultiAudioListener.PlayAmplifiedSound(gameController.PlayerFireSounds[1],"player2fire");
			}
			
			// Advances two rows below the Test buttons; the Play and Back buttons below are pinned
			// to the screen corners instead.
			drawPoint.y += labelHeight * 2;
			
			// finish up the stuff
			if(GUI.Button(new Rect(Screen.width - buttonX - 20,Screen.height - buttonY - 20,buttonX,buttonY),"Play",GUIStyles.ButtonStyle))
			{
				// start the game and load the first level
				BeginGame();
			}
			
			// Returns to stage select; any clips already recorded stay in
			// gameController.PlayerFireSounds.
			if(GUI.Button(new Rect(20,Screen.height - buttonY - 20,buttonX,buttonY),"Back",GUIStyles.ButtonStyle))
			{
				// go back
				menuState = MenuState.StageSelect;
			}
			// Leaving RecordAudio changes which screen OnGUI draws on the next pass.
			break;
			// display bar of recording progress
			case RecordState.Recording:
			// display some progress bar
			float timeMod = Mathf.Min(Time.time - recordStart, NAME_RECORDING_LENGTH);
			// The bar shrinks from 200 pixels to 0 over the recording length. Its x is center +
			// (index - 0.5)*2*width/4: index 0 gives center - width/4, index 1 gives center +
			// width/4, under that player's column.
			if(timeMod < NAME_RECORDING_LENGTH)
			{
				GUI.Box(centerRectAtPoint(new Vector2(screenCenter.x + (recordingPlayerIndex - 0.5f) * 2 * Screen.width/4,drawPoint.y), (1-timeMod / NAME_RECORDING_LENGTH)*200, 20), string.Empty, GUIStyles.RecordBarStyle);
			}
			else
			{
				// Once the full length has passed: stop the microphone, fade the new clip's ends,
				// preview it on a shared channel and resume the music.
				recordState = RecordState.Ready;
				
				// terminate microphone
				Microphone.End(Microphone.devices[0]);
				
				// Fades the ends of the clip in the slot of the player just recorded.
				cleanAudioClip(gameController.PlayerFireSounds[recordingPlayerIndex]);
				
				MultiAudioListener.PlayAmplifiedSound(gameController.PlayerFireSounds[recordingPlayerIndex],"playerFire");
				
				// start song again 
				MusicLoop.MusicInstance.Resume();
			}
			break;
		}
	}
	
	// helper to draw text and buttons at a center point
	private Rect centerRectAtPoint(Vector2 point, float width, float height)
	{
		// Example: point (640, 300) with size 280 by 85 gives Rect(500, 257.5, 280, 85).
		return new Rect(point.x - width/2, point.y - height/2,
						width, height);
	}

	/// <summary>
	/// Fades the clip's ends in place: reads all samples, scales the first and last endpoint
	/// samples, writes them back. endpoint is MIN_SENSITIVITY (0.1) times the sample rate, so at
	/// 44100 Hz that is 4410 samples, a tenth of a second. The clip must hold at least endpoint
	/// samples for the fade-out loop's start index to stay in range.
	/// </summary>
	private void cleanAudioClip(AudioClip clip)
	{
		float frequency = clip.frequency;
		int clipSamples = clip.samples;
		float[] data = new float[clipSamples];

		
		clip.GetData(data,0);
		
		//fade in the start and fade out the end
		int endpoint = (int)(MIN_SENSITIVITY * frequency);
		
		Debug.Log(frequency);
		Debug.Log(endpoint);
		Debug.Log(clipSamples);

		
		// Gain is (sin(c*pi - pi/2) + 1)/2, an S-curve: c = 0 gives 0, c = 0.5 gives 0.5, c near 1
		// gives almost full volume.
		for(int i = 0;i<endpoint; i += 1)
		{
			float curveValue = (float)i/endpoint;
			data[i] = data[i]*(Mathf.Sin(curveValue*Mathf.PI - Mathf.PI/2)+1)/2;
		}
		
		
		// Mirror of the fade-in: c runs from 1 down to 1/endpoint, so the last sample ends near
		// silence.
		for(int i = clipSamples-endpoint;i<clipSamples; i += 1)
		{
			float curveValue = (float)(clipSamples-i)/endpoint;
			data[i] = data[i]*(Mathf.Sin(curveValue*Mathf.PI - Mathf.PI/2)+1)/2;
		}
		
		clip.SetData(data,0);
	}
}

/// <summary>
/// Default value StageSelect is the first screen. Controls leads to Controller and Back returns;
/// Play leads to RecordAudio; BeginGame sets Ready.
/// </summary>
public enum MenuState
{
	StageSelect,
	Controller,
	RecordAudio,
	Ready
}

/// <summary>
/// Ready is the default and shows the buttons; Recording lasts until NAME_RECORDING_LENGTH seconds
/// pass.
/// </summary>
public enum RecordState
{
	Ready,
	Recording
}
