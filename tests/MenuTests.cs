/*
 * Drives the example's menus end to end on the Host engine. Each test calls Start, which resets
 * the engine and controller, loads the splash scene and feeds text commands through
 * Program.Command. The test then checks the loaded level, the GUI controls that Host lists and the
 * GameController state. Shown and Scheme read back the control that shows a given text and one
 * player's control scheme.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Through the example's scenes and commands, from the splash screen on.</summary>
public class MenuTests
{
	/// <summary>
	/// The reset must come before the splash load and the commands, because each command acts on
	/// whatever scene Host has loaded by then.
	/// </summary>
	static void Start(params string[] commands)
	{
		ScriptTests.NewGame();
		Host.LoadLevel("Splash");
		foreach (string command in commands)
			Program.Command(command);
	}

	/// <summary>A microphone that hears one second of a steady level.</summary>
	static void PlugMicrophone(float level)
	{
		Host.Microphones["Microphone"] = new KeyValuePair<float[], int>(Enumerable.Repeat(level, 44100).ToArray(), 44100);
	}

	static GUIControl Shown(string text)
	{
		// Returns null when no control shows the text, which the NotNull checks rely on; if
		// several controls match, the first in Host.Controls wins.
		return Host.Controls.FirstOrDefault(c => c.Texts.Contains(text));
	}

	static ControlScheme Scheme(int player)
	{
		return GameController.Instance.PlayerControlScheme[player];
	}

	[Fact]
	public void SplashMovesOnAfterThreeSecondsOrOnAKey()
	{
		Start();
		// After 2.9 s the splash is still up, and 0.2 s more carries it past the three-second
		// mark.
		Host.Run(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("StageSelect", Application.loadedLevelName);

		// A key press moves on at once, with no Run at all.
		Start("key space");
		Assert.Equal("StageSelect", Application.loadedLevelName);
	}

	/// <summary>
	/// With 1280x720 the aspect (about 1.78) is under 1.8, so the side is the full width 1280, x is
	/// 0 and y is (720 − 1280) / 2 = −280. With 2000x1000 the aspect is 2, so the side is capped at
	/// 1.8 × 1000 = 1800, x is (2000 − 1800) / 2 = 100 and y is (1000 − 1800) / 2 = −400.
	/// </summary>
	[Theory]
	[InlineData(1280, 720, 0, -280, 1280)]
	[InlineData(2000, 1000, 100, -400, 1800)]
	public void SplashSquareIsAsWideAsTheScreenUpToAnAspectOf18(int width, int height, float x, float y, float side)
	{
		Start();
		Screen.width = width;
		Screen.height = height;
		Host.Frame();
		Assert.Equal(new Rect(x, y, side, side), Assert.Single(Host.Controls).Position);
	}

	[Fact]
	public void StageMenuListsTheLevelsAndHandsTheChoiceOnToRecording()
	{
		Start("key space");
		PlugMicrophone(0.5f);
		Assert.Equal(new[] { "- Random - ", "Level1", "Level2", "Level3" }, Shown("Level1").Texts);
		Assert.Equal(new[] { "Sudden Death", "Best of 3", "Best of 5" }, Shown("Best of 3").Texts);

		Program.Command("click Level3");
		Program.Command("click Best of 5");
		Program.Command("click Play");
		Assert.Equal("Level3", GameController.Instance.CurrentLevelName);
		Assert.Equal(5, GameController.Instance.NumberOfRounds);
		// A microphone is plugged, so Play opens the recording screen rather than the match.
		Assert.NotNull(Shown("Record Your Sound Effect"));
	}

	[Fact]
	public void ControlsSetEachPlayersDeviceSensitivityAndInversion()
	{
		// The pad is plugged before the menus load, and the device list shows one joystick entry
		// per plugged pad.
		Start("joystick Pad A", "key space", "click Controls");
		Assert.Equal(new[] { "Keyboard", "Joystick 1" }, Shown("Keyboard").Texts);

		Program.Command("click Joystick 1");
		// This click goes by screen coordinates, at the point where the test expects the X
		// sensitivity to become 2.05.
		Program.Command("click 840 325");
		Program.Command("click Invert Y Axis");
		Program.Command("click Back");
		Assert.Equal(ControllerScheme.Joystick, Scheme(0).MyControlScheme);
		// The button label "Joystick 1" is one-based, while JoystickIndex is zero-based.
		Assert.Equal(0, Scheme(0).JoystickIndex);
		Assert.Equal(2.05f, Scheme(0).XCameraSensitivity, 4);
		Assert.True(Scheme(0).YInvert);
		Assert.False(Scheme(0).XInvert);
		Assert.Equal(ControllerScheme.Keyboard, Scheme(1).MyControlScheme);
		Assert.NotNull(Shown("Play"));
	}

	[Fact]
	public void TakingTheOtherPlayersDevicePushesThemOffIt()
	{
		Start("joystick Pad A", "joystick Pad B", "key space", "click Controls");
		Assert.Equal(new[] { "Keyboard", "Joystick 1", "Joystick 2" }, Shown("Keyboard").Texts);

		Program.Command("click Joystick 1");
		Assert.Equal(ControllerScheme.Joystick, Scheme(0).MyControlScheme);
		Assert.Equal(ControllerScheme.Keyboard, Scheme(1).MyControlScheme);

		// After this click the second player holds joystick index 0 and the first player falls
		// back to the keyboard, so the two players do not share the pad.
		Program.Command("click Joystick 1 2");
		Assert.Equal(ControllerScheme.Keyboard, Scheme(0).MyControlScheme);
		Assert.Equal(ControllerScheme.Joystick, Scheme(1).MyControlScheme);
		Assert.Equal(0, Scheme(1).JoystickIndex);
	}

	[Fact]
	public void RecordFadesThePlayersClipPlaysItBackAndResumesTheMusic()
	{
		Start("key space", "click Level1");
		PlugMicrophone(0.5f);
		Program.Command("click Play");
		// The sound hook goes in before Record, so started[0] is the first sound started after
		// that, here the playback.
		List<AudioSource> started = ScriptTests.RecordSounds();
		AudioSource music = MusicLoop.MusicInstance.GetComponent<AudioSource>();

		Program.Command("click Record");
		Assert.False(music.isPlaying);
		float barWidth = Host.Controls.Single(c => c.Kind == "Box").Position.width;
		Host.Run(0.5f);
		Assert.True(Host.Controls.Single(c => c.Kind == "Box").Position.width < barWidth);

		// 0.5 s plus 0.6 s runs past the one-second recording. The samples then go from 0 at the
		// start to half the 0.5 level at sample 2205, reach the full level mid-clip and are near
		// zero at the last sample.
		Host.Run(0.6f);
		AudioClip clip = GameController.Instance.PlayerFireSounds[0];
		float[] data = new float[clip.samples];
		clip.GetData(data, 0);
		Assert.Equal(0f, data[0]);
		Assert.Equal(0.25f, data[2205], 4);
		Assert.Equal(0.5f, data[22050]);
		Assert.True(data[44099] < 1e-4f);
		Assert.Same(clip, started[0].clip);
		Assert.True(music.isPlaying);

		Program.Command("click Test");
		Assert.Same(clip, started.Last().clip);
		Program.Command("click Play");
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void WithoutAMicrophonePlayGoesStraightToTheMatch()
	{
		// No microphone is plugged, so Play loads Level2 directly and locks the cursor.
		Start("key space", "click Level2", "click Play");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.True(Screen.lockCursor);
	}
}
