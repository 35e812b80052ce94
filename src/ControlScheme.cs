/*
 * Maps a player's chosen input device to the Input Manager axis and button names Unity should
 * read. The constructor resolves a generic Joystick request to a specific pad layout: on macOS it
 * compares the connected joystick's reported name against known names, and elsewhere, or for
 * unknown names, it uses the XBox layout. Each name property then switches on the resolved layout.
 * Keyboard names come back unchanged, while pad names have the joystick index appended, so the
 * Input Manager must define per-pad entries under those suffixed names.
 */
using System;
using UnityEngine;

public class ControlScheme
{
	/// <summary>
	/// Keyboard names are used as they stand, while every joystick name below gets JoystickIndex
	/// appended, so pad 0 reads "Horizontal0".
	/// </summary>
	public const string KEYBOARD_X_AXIS = "Horizontal";
	public const string KEYBOARD_Y_AXIS = "Vertical";
	
	public const string KEYBOARD_X_CAMERA = "MouseXK";
	public const string KEYBOARD_Y_CAMERA = "MouseYK";
	
	public const string KEYBOARD_JUMP = "JumpK";
	public const string KEYBOARD_FIRE = "AttackK";
	public const string KEYBOARD_PAUSE = "PauseK";
	
	
	/// <summary>
	/// All pad layouts share the same movement base names, so switching layouts changes only the
	/// camera and button names.
	/// </summary>
	public const string PLAYSTATION_X_AXIS = "Horizontal";
	public const string PLAYSTATION_Y_AXIS = "Vertical";
	
	public const string PLAYSTATION_X_CAMERA = "MouseXP";
	public const string PLAYSTATION_Y_CAMERA = "MouseYP";
	
	public const string PLAYSTATION_JUMP = "JumpP";
	public const string PLAYSTATION_FIRE = "AttackP";
	public const string PLAYSTATION_PAUSE = "PauseP";
	
	
	public const string XBOX_X_AXIS = "Horizontal";
	public const string XBOX_Y_AXIS = "Vertical";	
	
	public const string XBOX_X_CAMERA = "MouseXB";
	public const string XBOX_Y_CAMERA = "MouseYB";
	
	public const string XBOX_JUMP = "JumpB";
	public const string XBOX_FIRE = "AttackB";
	public const string XBOX_PAUSE = "PauseB";
	
	
	public const string DINPUT_X_AXIS = "Horizontal";
	public const string DINPUT_Y_AXIS = "Vertical";	
	
	public const string DINPUT_X_CAMERA = "MouseXD";
	public const string DINPUT_Y_CAMERA = "MouseYD";
	
	public const string DINPUT_JUMP = "JumpD";
	public const string DINPUT_FIRE = "AttackD";
	public const string DINPUT_PAUSE = "PauseD";
	
	
	public const string LOGITECH_X_AXIS = "Horizontal";
	public const string LOGITECH_Y_AXIS = "Vertical";	
	
	public const string LOGITECH_X_CAMERA = "MouseXL";
	public const string LOGITECH_Y_CAMERA = "MouseYL";
	
	public const string LOGITECH_JUMP = "JumpL";
	public const string LOGITECH_FIRE = "AttackL";
	public const string LOGITECH_PAUSE = "PauseL";
	
	/// <summary>
	/// Compared exactly against Input.GetJoystickNames() entries in the constructor; a name
	/// differing in any character falls through to the XBox layout.
	/// </summary>
	public const string PS_CONTROLLER = "Sony PLAYSTATION(R)3 Controller";
    public const string DINPUT_CONTROLLER = "Logitech Logitech Dual Action";	
    public const string LOGITECH_CONTROLLER = "Logitech Gamepad F310";    
    public const string XBOX_CONTROLLER = "Microsoft Wireless 360 Controller";
	
	public bool XInvert;
	public bool YInvert;
	
	public float XCameraSensitivity = 1.0f;
	public float YCameraSensitivity = 1.0f;
	
	/// <summary>
	/// Serves both as the index into the reported joystick names and as the suffix on every
	/// joystick input name.
	/// </summary>
	public int JoystickIndex;
	
	/// <summary>
	/// MyControlScheme keeps the requested scheme and JoystickScheme holds the resolved one; for
	/// any request other than Joystick they stay equal.
	/// </summary>
	public ControlScheme (ControllerScheme scheme, int joystickIndex)
	{
		MyControlScheme = scheme;
		JoystickScheme = scheme;
		
		// With no joysticks connected, a Joystick request stays unresolved, and every name
		// property then falls to its default case, which returns the keyboard name.
		if (JoystickScheme == ControllerScheme.Joystick && Input.GetJoystickNames().Length > 0)
		{
			// joystickIndex must be a valid index into GetJoystickNames(); the condition above
			// only ensures the list is non-empty.
			if (IsOSX && Input.GetJoystickNames ()[joystickIndex] == PS_CONTROLLER)
			{
				JoystickScheme = ControllerScheme.PlayStation;
			}
			else if (IsOSX && Input.GetJoystickNames ()[joystickIndex] == DINPUT_CONTROLLER)
			{
				JoystickScheme = ControllerScheme.DInput;
			}
			else if (IsOSX && (Input.GetJoystickNames ()[joystickIndex] == LOGITECH_CONTROLLER || Input.GetJoystickNames ()[joystickIndex] == XBOX_CONTROLLER))
			{
				JoystickScheme = ControllerScheme.Logitech;
			}
			else
			{
				JoystickScheme = ControllerScheme.XBox;
			}
		}
		
		JoystickIndex = joystickIndex;
	}
	
	/// <summary>
	/// Both are set only in the constructor, so the layout is fixed for the life of the object.
	/// </summary>
	public ControllerScheme MyControlScheme { get; private set;}
	public ControllerScheme JoystickScheme { get; private set;}
	
	/// <summary>
	/// Built on each read, so later changes to the two sensitivity fields show up immediately.
	/// </summary>
	public Vector2 CameraSensitivity
	{
		get
		{
			return new Vector2(XCameraSensitivity, YCameraSensitivity);
		}
	}
	
	/// <summary>
	/// True for any of the four macOS runtime platforms checked, covering the editor and the
	/// players.
	/// </summary>
	private static bool IsOSX
	{
		get
		{
			return (Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer);
		}
	}
	
	
	public string XAxis
	{
		get
		{
			// With the Logitech layout and JoystickIndex 1 this returns "Horizontal1"; an
			// unresolved Joystick scheme reaches the default case.
			switch (JoystickScheme)
			{
				case ControllerScheme.Keyboard:
					return KEYBOARD_X_AXIS;
				case ControllerScheme.PlayStation:
					return PLAYSTATION_X_AXIS + JoystickIndex;
				case ControllerScheme.DInput:
					return DINPUT_X_AXIS + JoystickIndex;
				case ControllerScheme.Logitech:
					return LOGITECH_X_AXIS + JoystickIndex;
				case ControllerScheme.XBox:
					return XBOX_X_AXIS + JoystickIndex;
					
				default:
					return KEYBOARD_X_AXIS;
			}
		}
	}
	
	public string YAxis
	{
		get
		{
			switch (JoystickScheme)
			{
				case ControllerScheme.Keyboard:
					return KEYBOARD_Y_AXIS;
				case ControllerScheme.PlayStation:
					return PLAYSTATION_Y_AXIS + JoystickIndex;
				case ControllerScheme.DInput:
					return DINPUT_Y_AXIS + JoystickIndex;
				case ControllerScheme.Logitech:
					return LOGITECH_Y_AXIS + JoystickIndex;
				case ControllerScheme.XBox:
					return XBOX_Y_AXIS + JoystickIndex;
					
				default:
					return KEYBOARD_Y_AXIS;
			}
		}
	}
	
	public string XCamera
	{
		get
		{
			// With the Logitech layout and JoystickIndex 1 this returns "MouseXL1", since the
			// camera names carry a per-layout letter.
			switch (JoystickScheme)
			{
				case ControllerScheme.Keyboard:
					return KEYBOARD_X_CAMERA;
				case ControllerScheme.PlayStation:
					return PLAYSTATION_X_CAMERA + JoystickIndex;
				case ControllerScheme.DInput:
					return DINPUT_X_CAMERA + JoystickIndex;
				case ControllerScheme.Logitech:
					return LOGITECH_X_CAMERA + JoystickIndex;
				case ControllerScheme.XBox:
					return XBOX_X_CAMERA + JoystickIndex;
					
				default:
					return KEYBOARD_X_CAMERA;
			}
		}
	}
	
	public string YCamera
	{
		get
		{
			switch (JoystickScheme)
			{
				case ControllerScheme.Keyboard:
					return KEYBOARD_Y_CAMERA;
				case ControllerScheme.PlayStation:
					return PLAYSTATION_Y_CAMERA + JoystickIndex;
				case ControllerScheme.DInput:
					return DINPUT_Y_CAMERA + JoystickIndex;
				case ControllerScheme.Logitech:
					return LOGITECH_Y_CAMERA + JoystickIndex;
				case ControllerScheme.XBox:
					return XBOX_Y_CAMERA + JoystickIndex;
					
				default:
					return KEYBOARD_Y_CAMERA;
			}
		}
	}
	
	public string JumpButton
	{
		get
		{
			// The jump names follow the same scheme; the XBox layout on pad 0 gives "JumpB0".
			switch (JoystickScheme)
			{
				case ControllerScheme.Keyboard:
					return KEYBOARD_JUMP;
				case ControllerScheme.PlayStation:
					return PLAYSTATION_JUMP + JoystickIndex;
				case ControllerScheme.DInput:
					return DINPUT_JUMP + JoystickIndex;
				case ControllerScheme.Logitech:
					return LOGITECH_JUMP + JoystickIndex;
				case ControllerScheme.XBox:
					return XBOX_JUMP + JoystickIndex;
					
				default:
					return KEYBOARD_JUMP;
			}
		}
	}
	
	public string FireButton
	{
		get
		{
			switch (JoystickScheme)
			{
				case ControllerScheme.Keyboard:
					return KEYBOARD_FIRE;
				case ControllerScheme.PlayStation:
					return PLAYSTATION_FIRE + JoystickIndex;
				case ControllerScheme.DInput:
					return DINPUT_FIRE + JoystickIndex;
				case ControllerScheme.Logitech:
					return LOGITECH_FIRE + JoystickIndex;
				case ControllerScheme.XBox:
					return XBOX_FIRE + JoystickIndex;
					
				default:
					return KEYBOARD_FIRE;
			}
		}
	}
	
	public string PauseButton
	{
		get
		{
			// The PlayStation layout on pad 0 yields "PauseP0", and a keyboard scheme yields the
			// bare keyboard name.
			switch (JoystickScheme)
			{
				case ControllerScheme.Keyboard:
					return KEYBOARD_PAUSE;
				case ControllerScheme.PlayStation:
					return PLAYSTATION_PAUSE + JoystickIndex;
				case ControllerScheme.DInput:
					return DINPUT_PAUSE + JoystickIndex;
				case ControllerScheme.Logitech:
					return LOGITECH_PAUSE + JoystickIndex;
				case ControllerScheme.XBox:
					return XBOX_PAUSE + JoystickIndex;
					
				default:
					return KEYBOARD_PAUSE;
			}
		}
	}
}

/// <summary>
/// Joystick is what a player asks for; ControlScheme resolves it to the pad type it detects.
/// </summary>
public enum ControllerScheme
{
	Keyboard,
	Joystick,
	/// <summary>
	/// These resolved layouts each pick their own letter-suffixed set of camera and button names.
	/// </summary>
	PlayStation,
	XBox,
	DInput,
	Logitech
}
