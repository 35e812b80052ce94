// The start: does the engine host's part. It registers the game's scenes, loads the splash screen
// and runs the frames, reading typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void RegisterScenes()
	{
		Host.Scenes["Splash"] = () =>
		{
			Texture blank = new Texture();
			blank.name = "splash (blank)";
			new GameObject("Splash Screen").AddComponent<SplashScreen>().SplashScreenTexture = blank;
		};
		Host.Scenes["StageSelect"] = () =>
		{
			new GameObject("Menu").AddComponent<SelectMenu>();
			GameObject listener = new GameObject("Audio Listener");
			GameObject amplified = new GameObject("Amplified Sound");
			amplified.transform.parent = listener.transform;
			listener.AddComponent<MultiAudioListener>().AmplifiedSoundObject = amplified;
			new GameObject("Music").AddComponent<MusicLoop>().Music = AudioClip.Create("music (blank)", 4 * 44100, 1, 44100, false);
		};
		foreach (string level in LevelManager.Instance.LevelNames)
			Host.Scenes[level] = () => { };
	}

	public static void Main()
	{
		Host.Log = Console.WriteLine;
		Host.LevelLoaded = name => Console.WriteLine("level loaded: " + name);
		Host.SoundStarted = source => Console.WriteLine("sound: " + source.clip.name + ", volume " + source.volume);
		RegisterScenes();
		Host.LoadLevel("Splash");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			try
			{
				Command(line);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}
	}

	/// <summary>Carries out one typed command; click and key run the frames that they are for.</summary>
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = string.Join(" ", words.Skip(1));
		float x, y;
		int n;
		bool frames = false;
		switch (words.FirstOrDefault())
		{
			case "joystick":
				Host.Joysticks.Add(rest);
				break;
			case "mic":
				Host.Microphones[Path.GetFileName(rest)] = ReadWav(rest);
				break;
			case "wait":
				Host.Run(float.Parse(rest));
				break;
			case "key":
				Host.Keys.Add(rest);
				frames = true;
				break;
			case "click":
				if (words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
				{
					Host.Click = new Vector2(x, y);
				}
				else
				{
					// A last number is N unless the whole text is shown, as "Joystick 1" is.
					string text = rest;
					Host.Click = Find(text, 1);
					if (Host.Click == null && words.Length > 2 && int.TryParse(words.Last(), out n))
					{
						text = string.Join(" ", words.Skip(1).SkipLast(1));
						Host.Click = Find(text, n);
					}
					if (Host.Click == null)
						Console.WriteLine("no control shows " + text);
				}
				frames = Host.Click != null;
				break;
			case "screen":
				foreach (GUIControl c in Host.Controls)
				{
					Console.WriteLine(c.Kind + " [" + c.Position.x + ", " + c.Position.y + ", " + c.Position.width + ", " + c.Position.height + "] "
						+ string.Join(" | ", c.Texts.Select(t => "\"" + t + "\"")) + (c.Value == null ? "" : " = " + c.Value));
				}
				break;
			case null:
				break;
			default:
				Console.WriteLine("commands: joystick NAME, mic FILE.wav, wait SECONDS, key KEY, click TEXT [N], click X Y, screen");
				break;
		}
		if (frames)
		{
			// One frame answers the key or click, the next draws what it led to.
			Host.Frame();
			Host.Frame();
		}
	}

	/// <summary>The centre of the Nth control, or toolbar or grid cell, that shows the text.</summary>
	static Vector2? Find(string text, int n)
	{
		foreach (GUIControl c in Host.Controls)
		{
			for (int i = 0; i < c.Texts.Length; i++)
			{
				if (c.Texts[i] != null && c.Texts[i].Trim() == text.Trim() && --n == 0)
				{
					Rect r = c.Kind == "Toolbar" || c.Kind == "SelectionGrid" ? c.Cell(i) : c.Position;
					return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
				}
			}
		}
		return null;
	}

	/// <summary>The samples and rate of a 16-bit PCM mono WAV file.</summary>
	static KeyValuePair<float[], int> ReadWav(string path)
	{
		using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
		{
			reader.ReadBytes(12);
			int rate = 0;
			while (true)
			{
				string chunk = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(4));
				int size = reader.ReadInt32();
				if (chunk == "fmt ")
				{
					byte[] format = reader.ReadBytes(size);
					if (BitConverter.ToInt16(format, 0) != 1 || BitConverter.ToInt16(format, 2) != 1 || BitConverter.ToInt16(format, 14) != 16)
						throw new InvalidDataException(path + " is not 16-bit PCM mono");
					rate = BitConverter.ToInt32(format, 4);
				}
				else if (chunk == "data")
				{
					float[] samples = new float[size / 2];
					for (int i = 0; i < samples.Length; i++)
						samples[i] = reader.ReadInt16() / 32768f;
					return new KeyValuePair<float[], int>(samples, rate);
				}
				else
				{
					reader.ReadBytes(size + size % 2);
				}
			}
		}
	}
}
