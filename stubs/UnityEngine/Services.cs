// Stand-in for the Unity engine: Application, Screen, PlayerPrefs (kept for the process), Debug (to
// standard output), Resources, Handheld, SystemInfo, and the platform services: Social (a stand-in
// game service that signs the user in, keeps what is reported and prints a UI request) and the
// local notifications, which are kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer, LinuxPlayer }

	public sealed class AsyncOperation
	{
		internal string levelName;
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; }
		/// <summary>This stand-in is a player, not the editor.</summary>
		public static bool isEditor { get { return false; } }
		/// <summary>A desktop player.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>Recorded and logged, not opened on the machine.</summary>
		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		/// <summary>Recorded and logged; the player program ends on it.</summary>
		public static void Quit()
		{
			Engine.QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		/// <summary>Loads the level at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { levelName = name };
			Engine.pendingAsync = op;
			return op;
		}
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.VibrateCount++; }
	}

	/// <summary>The stand-in device: fixed figures, so runs repeat on any machine.</summary>
	public static class SystemInfo
	{
		public static int processorCount { get { return 2; } }
		public static int systemMemorySize { get { return 1024; } }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Debug
	{
		static void Write(string line)
		{
			Engine.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Write("Exception: " + exception);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		/// <summary>The prefab registered under the path, or null.</summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			if (!loaded.TryGetValue(path, out prefab))
			{
				Func<GameObject> build;
				if (!Engine.prefabs.TryGetValue(path, out build)) return null;
				prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), build);
				loaded[path] = prefab;
			}
			return prefab;
		}

		/// <summary>An AudioClip is a blank clip named by the path: the sounds are missing art.</summary>
		public static Object Load(string path, Type type)
		{
			if (type == typeof(AudioClip)) return new AudioClip { name = path };
			return Load(path);
		}
	}

	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		static readonly LocalUser user = new LocalUser();
		/// <summary>What the game reported, by achievement id and by leaderboard id.</summary>
		public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();
		public static int AchievementsUIShown, LeaderboardUIShown;

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			ReportedProgress[achievementID] = progress;
			if (callback != null) callback(user.authenticated);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores[board] = score;
			if (callback != null) callback(user.authenticated);
		}

		public static void ShowAchievementsUI()
		{
			AchievementsUIShown++;
			Console.WriteLine("[game service] achievements: " + string.Join(", ", ReportedProgress));
		}

		public static void ShowLeaderboardUI()
		{
			LeaderboardUIShown++;
			Console.WriteLine("[game service] leaderboards: " + string.Join(", ", ReportedScores));
		}

		internal static void Reset()
		{
			user.authenticated = false;
			ReportedProgress.Clear();
			ReportedScores.Clear();
			AchievementsUIShown = LeaderboardUIShown = 0;
		}
	}

	public sealed class LocalNotification
	{
		public string alertBody;
		public DateTime fireDate;
	}

	public static class NotificationServices
	{
		static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications { get { return scheduled.ToArray(); } }
		public static void ScheduleLocalNotification(LocalNotification notification) { scheduled.Add(notification); }
		public static void CancelLocalNotification(LocalNotification notification) { scheduled.Remove(notification); }
		internal static void Reset() { scheduled.Clear(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback)
		{
			Social.ReportedProgress.Clear();
			if (callback != null) callback(true);
		}
	}
}
