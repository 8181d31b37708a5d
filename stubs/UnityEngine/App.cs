// Stand-in for the Unity engine (UnityEngine.dll): application, time, input, logging, preferences,
// layers, device info, coroutine yield instructions and WWW (http(s) through HttpClient, file:///
// from disk). The settings a real device would give are plain properties the host may set.
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, WP8Player = 20 }

	public static class Application
	{
		/// <summary>Set by the host, or by the environment variable PERSISTENT_DATA_PATH.</summary>
		public static string persistentDataPath { get; set; } = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "BathGame");
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate = -1;

		public static AsyncOperation LoadLevelAsync(string levelName) { return PlayerLoop.RequestLoad(levelName); }

		public static void Quit()
		{
			Debug.Log("[app] quit");
			PlayerLoop.quitRequested = true;
		}

		/// <summary>
		/// Only prints the address here; Unity's OpenURL opens it in the device's browser or its
		/// handler app.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[app] open " + url); }
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>True in the frame the key goes down: held now and not in the frame before.</summary>
		public static bool GetKeyDown(string name) { return PlayerLoop.keys.Contains(name) && !PlayerLoop.keysLastFrame.Contains(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// The stored values live only in this dictionary for the run and are never written out,
		/// unlike Unity's PlayerPrefs, which keeps them on the device between runs. Only floats are
		/// stored.
		/// </summary>
		static Dictionary<string, float> floats = new Dictionary<string, float>();
		public static float GetFloat(string key, float defaultValue) { return floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { floats[key] = value; }
	}

	public static class LayerMask
	{
		static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Touch" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class SystemInfo
	{
		/// <summary>Set by the host, or by DEVICE_UNIQUE_ID; else derived from the machine's name.</summary>
		public static string deviceUniqueIdentifier { get; set; } = Environment.GetEnvironmentVariable("DEVICE_UNIQUE_ID")
			?? Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal string name;
		internal object waitFor;
		internal float until;
		internal bool done;
	}

	public class WWW
	{
		static HttpClient client = new HttpClient();
		internal static int inFlight;
		volatile bool done;

		public WWW(string url)
		{
			if (url.StartsWith("file://"))
			{
				string path = "/" + url.Substring(7).TrimStart('/');
				if (File.Exists(path)) bytes = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
				done = true;
				return;
			}
			Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage response = await client.GetAsync(url);
					if (response.IsSuccessStatusCode) bytes = await response.Content.ReadAsByteArrayAsync();
					else error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
				done = true;
				Interlocked.Decrement(ref inFlight);
			});
		}

		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}
	}
}
