// Stand-in for Unity's UnityEngine.Analytics (the engine does not run here): each event is kept in AnalyticsEvent.Sent (host/test-only) and written with Debug.Log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0 }

	public enum AdvertisingNetwork { None = 0, AdMob = 6 }

	public static class AnalyticsEvent
	{
		// "name {key=value, ...}" per event, oldest first (the same form as FirebaseAnalytics.Logged).
		public static List<string> Sent = new List<string>();
		static AnalyticsEvent() => PlayerLoop.OnReset += () => Sent.Clear();

		/// <summary>
		/// Nothing leaves the process and every call gives Ok, unlike Unity's AnalyticsEvent, which
		/// sends the event to its service and can answer with other AnalyticsResult values, such as
		/// when analytics is disabled.
		/// </summary>
		private static AnalyticsResult Send(string name, IDictionary<string, object> standard, IDictionary<string, object> eventData)
		{
			var all = new List<KeyValuePair<string, object>>(standard ?? new Dictionary<string, object>());
			if (eventData != null) all.AddRange(eventData);
			var line = name + " {" + string.Join(", ", all.Select(p => p.Key + "=" + p.Value)) + "}";
			Sent.Add(line);
			Debug.Log("[Analytics] " + line);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null) => Send(customEventName, null, eventData);
		public static AnalyticsResult GameStart(IDictionary<string, object> eventData = null) => Send("game_start", null, eventData);
		public static AnalyticsResult LevelStart(string levelName, IDictionary<string, object> eventData = null) =>
			Send("level_start", new Dictionary<string, object> { ["level_name"] = levelName }, eventData);
		public static AnalyticsResult TutorialStart(string tutorialId = null, IDictionary<string, object> eventData = null) =>
			Send("tutorial_start", tutorialId == null ? null : new Dictionary<string, object> { ["tutorial_id"] = tutorialId }, eventData);
		public static AnalyticsResult TutorialComplete(string tutorialId = null, IDictionary<string, object> eventData = null) =>
			Send("tutorial_complete", tutorialId == null ? null : new Dictionary<string, object> { ["tutorial_id"] = tutorialId }, eventData);

		public static AnalyticsResult AdOffer(bool rewarded, AdvertisingNetwork network = AdvertisingNetwork.None, string placementId = null, IDictionary<string, object> eventData = null)
		{
			var standard = new Dictionary<string, object> { ["rewarded"] = rewarded, ["network"] = network.ToString().ToLowerInvariant() };
			if (placementId != null) standard["placement_id"] = placementId;
			return Send("ad_offer", standard, eventData);
		}
	}
}
