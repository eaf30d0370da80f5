// Stand-in for the Unity engine members that the scripts call. Unity is a host program that
// can't be had here: the host (the example or a test) sets what the engine would report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public enum SystemLanguage { English, Vietnamese }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string bundleIdentifier = "com.Company.ProductName";
	}

	// Kept in memory; Save writes them as key=value lines to PlayerPrefs.txt in the working directory.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString();
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines("PlayerPrefs.txt", values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}
}
