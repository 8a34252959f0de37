// Stand-in for Firebase Analytics (namespace Firebase.Analytics; plain stand-in, not the real SDK): nothing is sent;
// each event is kept in FirebaseAnalytics.Logged as a "name {param=value, ...}" line and written with Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string name, value;

		public Parameter(string name, string value) { this.name = name; this.value = value; }
	}

	public static class FirebaseAnalytics
	{
		// Stand-in only: the events logged so far, for tests; emptied by PlayerLoop.Reset.
		public static List<string> Logged = new List<string>();

		static FirebaseAnalytics()
		{
			PlayerLoop.OnReset += () => Logged.Clear();
		}

		public static string EventLogin { get { return "login"; } }

		public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			var line = name + " {" + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)) + "}";
			Logged.Add(line);
			Debug.Log("FirebaseAnalytics: " + line);
		}

		public static void SetUserProperty(string name, string property)
		{
			Debug.Log("FirebaseAnalytics: user property " + name + "=" + property);
		}
	}
}
