/*
 * Tests the example's game scripts one at a time on the Host engine, covering input naming, the
 * match flow, audio and the visual effect components. The assembly attribute turns off parallel
 * runs, because Host and GameController.Instance are static and each test resets them. NewGame and
 * RecordSounds are shared with the menu tests. Most tests build objects by hand, set fields,
 * advance time with Host.Run or Host.Frame and then check positions, materials or started sounds.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
	/// <summary>A new engine and a new GameController, with the example's scenes registered.</summary>
	internal static void NewGame()
	{
		Host.Reset();
		// Clears the private static instance by reflection, so the next GameController.Instance
		// access builds a fresh controller and no chosen level, round count or score carries over
		// from an earlier test.
		typeof(GameController).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Program.RegisterScenes();
	}

	static void Near(float x, float y, Vector2 actual)
	{
		// Compares to four decimal places.
		Assert.Equal(x, actual.x, 4);
		Assert.Equal(y, actual.y, 4);
	}

	internal static List<AudioSource> RecordSounds()
	{
		List<AudioSource> started = new List<AudioSource>();
		// Every AudioSource that Host starts after this point is appended in start order, so
		// callers read the live list after acting.
		Host.SoundStarted = started.Add;
		return started;
	}

	/// <summary>
	/// On the OSX platforms the pad name picks the letter, and an XBOX pad on the web player shares
	/// L with LOGITECH. An unknown name gives B, and so does Windows even for a PS pad. With no pad
	/// plugged the scheme falls back to the keyboard letter K.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.OSXPlayer, ControlScheme.PS_CONTROLLER, "P")]
	[InlineData(RuntimePlatform.OSXEditor, ControlScheme.DINPUT_CONTROLLER, "D")]
	[InlineData(RuntimePlatform.OSXPlayer, ControlScheme.LOGITECH_CONTROLLER, "L")]
	[InlineData(RuntimePlatform.OSXWebPlayer, ControlScheme.XBOX_CONTROLLER, "L")]
	[InlineData(RuntimePlatform.OSXPlayer, "Generic USB Pad", "B")]
	[InlineData(RuntimePlatform.WindowsPlayer, ControlScheme.PS_CONTROLLER, "B")]
	[InlineData(RuntimePlatform.OSXPlayer, null, "K")]
	public void PadTypeGivesItsInputNamesWithTheIndex(RuntimePlatform platform, string pad, string letter)
	{
		Host.Reset();
		Application.platform = platform;
		if (pad != null)
			Host.Joysticks.AddRange(new[] { "Generic USB Pad", pad });
		// Index 1 selects the second entry in Host.Joysticks, which is the named pad, because
		// "Generic USB Pad" is always added first.
		ControlScheme scheme = new ControlScheme(ControllerScheme.Joystick, 1);
		// Keyboard names carry no index. Horizontal and Vertical never get a letter in any row.
		string index = letter == "K" ? "" : "1";
		Assert.Equal($"Horizontal{index} Vertical{index} MouseX{letter}{index} MouseY{letter}{index} Jump{letter}{index} Attack{letter}{index} Pause{letter}{index}",
			string.Join(" ", scheme.XAxis, scheme.YAxis, scheme.XCamera, scheme.YCamera, scheme.JumpButton, scheme.FireButton, scheme.PauseButton));
	}

	[Fact]
	public void MatchLoadsTheChosenLevelAndEndsAtTheTargetScore()
	{
		NewGame();
		GameController game = GameController.Instance;
		game.SelectLevel("Level2", 3);
		game.LoadLevel();
		Host.Frame();
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.True(Screen.lockCursor);
		// Best of 3 needs 2 wins.
		Assert.Equal(2, game.TargetScore);

		game.StartRound();
		game.RoundOver(1);
		Assert.False(game.IsGameOver);
		// −1 means there is no winner yet after one win.
		Assert.Equal(-1, game.WinningPlayer);
		game.StartRound();
		game.RoundOver(1);
		Assert.True(game.IsGameOver);
		Assert.Equal(1, game.WinningPlayer);
		// Player 1 wins the second round and reaches the target of 2, so the game is over after
		// two rounds.
		Assert.Equal(2, game.CurrentRound);

		// Once the game is over, LoadLevel goes back to the stage menu and unlocks the cursor.
		game.LoadLevel();
		Host.Frame();
		Assert.Equal("StageSelect", Application.loadedLevelName);
		Assert.False(Screen.lockCursor);
	}

	[Fact]
	public void RandomLevelIsNeverOneOfTheLastTwoPicks()
	{
		NewGame();
		GameController.Instance.SelectLevel(GameController.RANDOM_LEVEL_TEXT, 1);
		string last = null, beforeLast = null;
		// Each of 100 random loads is checked against the two levels loaded just before it.
		for (int i = 0; i < 100; i++)
		{
			GameController.Instance.LoadLevel();
			Host.Frame();
			string level = Application.loadedLevelName;
			Assert.Contains(level, LevelManager.Instance.LevelNames);
			Assert.NotEqual(last, level);
			Assert.NotEqual(beforeLast, level);
			beforeLast = last;
			last = level;
		}
	}

	[Fact]
	public void PlaySoundPlaysGloballyOrOncePerListenerAtTheSourcesOffset()
	{
		NewGame();
		Host.LoadLevel("StageSelect");
		Host.Frame();
		List<AudioSource> started = RecordSounds();
		// 4410 samples at 44100 Hz last 0.1 s, so the one-shot object is gone after 0.12 s.
		AudioClip clip = AudioClip.Create("shot", 4410, 1, 44100, false);
		Transform gun = new GameObject("Gun").transform;
		gun.position = new Vector3(5, 0, 0);
		Transform top = new GameObject("Top").transform;
		top.position = new Vector3(1, 0, 0);
		GameObject.Find("Audio Listener").transform.position = new Vector3(0, 0, 10);

		// The first and last calls have no listeners, so they play once at the scene's Audio
		// Listener position (0,0,10) at volume 0.25. The middle call plays once per listener,
		// placed at (0,0,10) plus the gun's offset from that listener: (4,0,0) from Top and zero
		// from the gun itself. It plays at the given volume of 0.5.
		MultiAudioListener.PlaySound(clip, gun);
		MultiAudioListener.AddListener(top);
		MultiAudioListener.AddListener(gun);
		MultiAudioListener.PlaySound(clip, gun, 0.5f);
		MultiAudioListener.RemoveListeners();
		MultiAudioListener.PlaySound(clip, gun);

		Assert.Equal(new[] { new Vector3(0, 0, 10), new Vector3(4, 0, 10), new Vector3(0, 0, 10), new Vector3(0, 0, 10) },
			started.ConvertAll(s => s.transform.position));
		Assert.Equal(new[] { 0.25f, 0.5f, 0.5f, 0.25f }, started.ConvertAll(s => s.volume));
		Assert.Equal("One shot audio", started[0].gameObject.name);
		Host.Run(0.12f);
		Assert.Null(GameObject.Find("One shot audio"));
	}

	[Fact]
	public void AmplifiedSoundReplacesTheClipOnABusyChannelAndGoesWhenDone()
	{
		NewGame();
		Host.LoadLevel("StageSelect");
		Host.Frame();
		List<AudioSource> started = RecordSounds();
		AudioClip first = AudioClip.Create("first", 44100, 1, 44100, false);
		AudioClip second = AudioClip.Create("second", 4410, 1, 44100, false);

		MultiAudioListener.PlayAmplifiedSound(first, "playerFire");
		Host.Run(0.5f);
		// The first clip (1 s) is still playing on the "playerFire" channel after 0.5 s. So the
		// same AudioSource is reused, with its clip swapped, at volume 1 and ignoring listener
		// volume.
		MultiAudioListener.PlayAmplifiedSound(second, "playerFire");
		Assert.Same(started[0], started[1]);
		Assert.Same(second, started[1].clip);
		Assert.Equal(1f, started[1].volume);
		Assert.True(started[1].ignoreListenerVolume);

		// The object lasts as long as the 0.1 s replacement clip, so it is still there at 0.06 s
		// and gone at 0.12 s, well before the first clip would have ended.
		Host.Run(0.06f);
		Assert.NotNull(GameObject.Find("Amplified Sound(Clone)"));
		Host.Run(0.06f);
		Assert.Null(GameObject.Find("Amplified Sound(Clone)"));
	}

	[Fact]
	public void GainFilterSoftClipsEverySample()
	{
		Host.Reset();
		AudioGainFilter filter = new GameObject("Filter").AddComponent<AudioGainFilter>();
		float[] data = { 0f, 1f, -0.5f, 3f };
		// Host.Send calls the message by name; the 2 is the channel count that OnAudioFilterRead
		// takes.
		Host.Send(filter, "OnAudioFilterRead", data, 2);
		// Zero stays zero and signs are kept, but larger inputs gain less and less: 1 gives 1.0617
		// while 3 gives only 1.2411.
		Assert.Equal(new[] { 0f, 1.0617f, -0.8354f, 1.2411f }, data, (a, b) => System.Math.Abs(a - b) < 1e-4);
	}

	[Fact]
	public void BalloonHidesAndBurstsItsGutsWhenItsPlayerDies()
	{
		Host.Reset();
		GameObject player = new GameObject("Player");
		PlayerController controller = player.AddComponent<PlayerController>();
		GameObject balloon = new GameObject("Balloon");
		balloon.transform.parent = player.transform;
		balloon.transform.position = new Vector3(0, 2, 0);
		Renderer skin = balloon.AddComponent<Renderer>();
		balloon.AddComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
		GameObject gut = new GameObject("Gut");
		gut.transform.parent = balloon.transform;
		gut.transform.position = new Vector3(0, 3, 0);
		gut.SetActive(false);
		Rigidbody gutBody = gut.AddComponent<Rigidbody>();
		gutBody.isKinematic = true;
		BalloonControl control = balloon.AddComponent<BalloonControl>();
		control.theGuts = new[] { gutBody };
		control.blastStrength = 2f;

		Host.Frame();
		Assert.True(skin.enabled);
		Assert.False(gut.activeInHierarchy);

		// The burst is triggered through the PlayerController on the balloon's parent.
		controller.IsAlive = false;
		Host.Frame();
		Assert.False(skin.enabled);
		Assert.True(gut.activeInHierarchy);
		Assert.False(gutBody.isKinematic);
		Assert.Null(gut.transform.parent);
		// The gut keeps the balloon's sideways speed of 1 and gains an upward part from the blast.
		Assert.Equal(new Vector3(1, 3, 0), gutBody.velocity);

		gut.transform.position = new Vector3(0, 5, 0);
		// Moving the gut and running another frame leaves its velocity alone, so the burst happens
		// only once.
		Host.Frame();
		Assert.Equal(new Vector3(1, 3, 0), gutBody.velocity);
	}

	static Transform Trail(out GameObject runner, int maxCrumbCount)
	{
		Host.Reset();
		// Nothing links this camera to the runner except its name, yet the crumbs end up as its
		// children.
		Transform camera = new GameObject("Top Down Camera").transform;
		runner = new GameObject("Runner");
		BreadCrumbs trail = runner.AddComponent<BreadCrumbs>();
		trail.BreadCrumb = new GameObject("Crumb");
		trail.maxCrumbCount = maxCrumbCount;
		return camera;
	}

	[Fact]
	public void BreadCrumbsDropUnderTheCameraWhenMovedFarEnough()
	{
		GameObject runner;
		Transform camera = Trail(out runner, 200);
		runner.transform.position = new Vector3(1, 0, 0);
		// No crumb exists at 0.5 s and one does at 0.54 s, so dropping starts only after about
		// half a second.
		Host.Run(0.5f);
		Assert.Equal(0, camera.childCount);
		Host.Run(0.04f);
		Assert.Equal(1, camera.childCount);
		Assert.Equal(new Vector3(1, 0, 0), camera.GetChild(0).position);

		// A move of 0.7 from the last crumb drops nothing, while 0.9 drops one, so the distance
		// threshold lies between the two.
		runner.transform.position = new Vector3(1.7f, 0, 0);
		Host.Run(0.4f);
		Assert.Equal(1, camera.childCount);
		runner.transform.position = new Vector3(1.9f, 0, 0);
		Host.Run(0.4f);
		Assert.Equal(2, camera.childCount);
	}

	[Fact]
	public void BreadCrumbsPastTheMaximumDestroyTheOldest()
	{
		GameObject runner;
		Transform camera = Trail(out runner, 2);
		Host.Run(0.5f);
		for (int i = 1; i <= 4; i++)
		{
			runner.transform.position = new Vector3(i, 0, 0);
			Host.Run(0.4f);
			Assert.True(camera.childCount <= 2);
		}
		// With a cap of 2, the crumbs at 1 and 2 were destroyed oldest first, and the children
		// stay ordered oldest first.
		Assert.Equal(new[] { 3f, 4f }, new[] { camera.GetChild(0).position.x, camera.GetChild(1).position.x });
	}

	[Fact]
	public void ScrollingTexturesFollowTimeUntilToggledOff()
	{
		Host.Reset();
		GameObject wall = new GameObject("Wall");
		Material material = new Material();
		wall.AddComponent<Renderer>().material = material;
		ScrollingTextures main = wall.AddComponent<ScrollingTextures>();
		ScrollingAlpha alpha = wall.AddComponent<ScrollingAlpha>();
		alpha.verticalScrollSpeed = 0.5f;

		Host.Run(1f);
		// The main texture scrolls 0.25 per second on both axes by default. The alpha texture uses
		// the vertical speed of 0.5 set above.
		Near(0.25f, 0.25f, material.mainTextureOffset);
		Near(0.25f, 0.5f, material.GetTextureOffset("_alpha"));
		main.DoActivateTrigger();
		alpha.DoActivateTrigger();
		Host.Run(1f);
		Near(0.25f, 0.5f, material.GetTextureOffset("_alpha"));
		// Offsets follow elapsed time, not time spent switched on. After 2 s and one more 0.02 s
		// frame, x is 2.02 × 0.25, while the alpha offset stays frozen.
		main.DoActivateTrigger();
		Host.Frame();
		Assert.Equal(2.02f * 0.25f, material.mainTextureOffset.x, 4);
		Assert.Equal(0.5f, material.GetTextureOffset("_alpha").y);
	}

	static VisionManager Vision(out Renderer[] renderers)
	{
		Host.Reset();
		VisionManager vision = new GameObject("Vision").AddComponent<VisionManager>();
		renderers = new Renderer[4];
		Transform[] screens = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			screens[i] = new GameObject("Screen " + i).transform;
			renderers[i] = screens[i].gameObject.AddComponent<Renderer>();
			renderers[i].material = new Material();
		}
		// renderers[0..3] line up with gunScreen1, screen1, gunScreen2 and screen2.
		vision.gunScreen1 = screens[0];
		vision.screen1 = screens[1];
		vision.gunScreen2 = screens[2];
		vision.screen2 = screens[3];
		return vision;
	}

	[Fact]
	public void VisionTurnsBothScreensScrollsSwapsAndSetsMaterials()
	{
		Renderer[] renderers;
		VisionManager vision = Vision(out renderers);
		vision.player1RotSpeed = 90f;
		vision.player1TargetRot = 20f;
		vision.player2RotSpeed = 45f;
		vision.player2TargetRot = 10f;
		vision.scrollingAlphaMode = true;
		vision.verticalScrollSpeed = 0.5f;
		Texture top = new Texture(), bottom = new Texture();
		renderers[1].material.mainTexture = top;
		renderers[3].material.mainTexture = bottom;

		// Within 1 s, screen1 at 90°/s reaches 20° and screen2 at 45°/s reaches 10°, and both stop
		// there; each gun screen copies its screen's rotation.
		Host.Run(1f);
		Assert.Equal(20f, vision.screen1.eulerAngles.z, 3);
		Assert.Equal(10f, vision.screen2.eulerAngles.z, 3);
		Assert.Equal(vision.screen1.rotation, vision.gunScreen1.rotation);
		Assert.Equal(vision.screen2.rotation, vision.gunScreen2.rotation);
		Near(0.25f, 0.5f, renderers[0].material.GetTextureOffset("_alpha"));
		Near(0.25f, 0.5f, renderers[1].material.GetTextureOffset("_alpha"));

		// The key "0" swaps the main textures of the two vision screens.
		Host.Keys.Add("0");
		Host.Frame();
		Assert.Same(bottom, renderers[1].material.mainTexture);
		Assert.Same(top, renderers[3].material.mainTexture);

		Material shared = new Material();
		Material[] own = { new Material(), new Material(), new Material(), new Material() };
		vision.SetTopMaterials(shared);
		vision.SetBottomMaterials(shared);
		Assert.All(renderers, r => Assert.Same(shared, r.material));
		// The four setters cover one screen each, in renderer order, while SetTopMaterials covers
		// renderers 0 and 1 and SetBottomMaterials covers 2 and 3.
		vision.SetTopGunMaterial(own[0]);
		vision.SetTopVisionMaterial(own[1]);
		vision.SetBottomGunMaterial(own[2]);
		vision.SetBottomVisionMaterial(own[3]);
		Assert.Equal(own, System.Array.ConvertAll(renderers, r => r.material));
	}

	[Fact]
	public void VisionStepsTowardANegativeTargetAlternatesAndRestoresItsDefaults()
	{
		Renderer[] renderers;
		VisionManager vision = Vision(out renderers);
		Material[] defaults = System.Array.ConvertAll(renderers, r => r.material);
		vision.player1RotSpeed = 90f;
		vision.player1TargetRot = -30f;

		Host.Frame();
		// One 0.02 s frame at 90°/s turns 1.8° toward −30°, which eulerAngles reports as 358.2.
		// The next 0.4 s would add 36°, so the turn stops at −30°, reported as 330.
		Assert.Equal(360f - 1.8f, vision.screen1.eulerAngles.z, 3);
		Host.Run(0.4f);
		Assert.Equal(330f, vision.screen1.eulerAngles.z, 3);

		vision.rapidAlternation = true;
		vision.alternationDelay = 0.1f;
		Host.Frame();
		// Alternation hides player 1's screen and gun screen while screen2 stays visible, and
		// turns the gun material white.
		Assert.False(vision.screen1.gameObject.activeInHierarchy);
		Assert.False(vision.gunScreen1.gameObject.activeInHierarchy);
		Assert.True(vision.screen2.gameObject.activeInHierarchy);
		Assert.Equal(Color.white, renderers[0].material.color);
		Host.Run(0.2f);
		Assert.True(vision.screen1.gameObject.activeInHierarchy);
		Host.Run(0.1f);
		Assert.False(vision.screen1.gameObject.activeInHierarchy);

		vision.SetTopMaterials(new Material());
		vision.SetBottomMaterials(new Material());
		// Brings back the materials captured at setup, shows both of player 1's screens, sets the
		// vision material's alpha to 0.5 and stops the alternation, so screen1 is still visible
		// 0.5 s later.
		vision.SetToDefault();
		Assert.Equal(defaults, System.Array.ConvertAll(renderers, r => r.material));
		Assert.True(vision.screen1.gameObject.activeInHierarchy);
		Assert.True(vision.gunScreen1.gameObject.activeInHierarchy);
		Assert.Equal(0.5f, renderers[1].material.color.a);
		Host.Run(0.5f);
		Assert.True(vision.screen1.gameObject.activeInHierarchy);
	}

	[Fact]
	public void VersionBridgeAnswersAndSetsActive()
	{
		Host.Reset();
		GameObject go = new GameObject("Thing");
		Assert.True(pbVersionBridge.GetMajorVersion() > 3);
		Assert.False(pbVersionBridge.IsPro());
		Assert.True(pbVersionBridge.StaticBatchingEnabled(go));
		pbVersionBridge.SetActive(go, false);
		Assert.False(go.activeInHierarchy);
		// The extension method is called as a plain static method here.
		GameObjectExtensions.SetActive(go, true);
		Assert.True(go.activeInHierarchy);
	}
}
