// Stand-in for the rest of the Unity engine API the game's scripts call: Time, Input, KeyCode,
// PlayerPrefs (in memory), Resources (TextAssets from Resources/<path>.txt beside the program),
// Application, Camera, Animator, audio, textures and the web request.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float time;
	}

	public enum KeyCode
	{
		None, Escape,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
	}

	public static class Input
	{
		public static bool multiTouchEnabled = true;

		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }

		public static void SetInt(string key, int value) { _values[key] = value; }

		public static string GetString(string key, string defaultValue = "") { object v; return _values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static void SetString(string key, string value) { _values[key] = value; }

		public static void DeleteKey(string key) { _values.Remove(key); }

		public static void DeleteAll() { _values.Clear(); }

		public static void Save() { }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		// Loads at the end of the frame, as Unity does.
		public static void LoadLevel(int index) { Host.RequestLevel(index); }

		public static void Quit()
		{
			Console.WriteLine("[application] quit");
			Host.quit = true;
		}
	}

	// Screen units are world units here.
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class Animator : Behaviour
	{
		public string stateName;

		public void Play(string stateName) { this.stateName = stateName; }
	}

	public class AudioClip : Object
	{
		// Makes a silent clip: the game's sounds are missing art here.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		public bool isPaused;
		public AudioClip lastOneShot;

		public void Play() { isPlaying = true; isPaused = false; }

		public void Pause() { isPaused = true; }

		public void UnPause() { isPaused = false; }

		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	// Web request: done at once; an image answers with a blank placeholder texture (missing art).
	public class WWW
	{
		public readonly string url;

		public WWW(string url) { this.url = url; }

		public bool isDone { get { return true; } }

		public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
	}
}
