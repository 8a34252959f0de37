// Stand-in for the ironSource mediation plugin (IronSource.Agent, IronSourceEvents; plain stand-in, not the real
// SDK): nothing is fetched or drawn. A load answers on the engine loop (PlayerLoop.OnFrame, at the end of the frame,
// so the game sees it from the next frame): ready, or failed while IronSource.FailLoads is set. A show opens at once
// and closes a frame later; a rewarded video rewards just before it closes and then loads the next one.
// IronSourceBannerPosition is declared by the game in src, so loadBanner takes it as an Enum.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
	// Stand-in only, set by tests: every load fails while true. PlayerLoop.Reset clears it.
	public static bool FailLoads;

	static IronSource agent;
	static List<Action> pending = new List<Action>();

	static IronSource()
	{
		PlayerLoop.OnFrame += () =>
		{
			var due = pending;
			pending = new List<Action>();
			foreach (var a in due) a();
		};
		PlayerLoop.OnReset += () =>
		{
			FailLoads = false;
			pending.Clear();
			agent = null;
		};
	}

	public static IronSource Agent { get { return agent ?? (agent = new IronSource()); } }

	bool interstitialReady, rewardedVideoAvailable;

	void Later(Action action) { pending.Add(() => { if (agent == this) action(); }); }

	public void init(string appKey, params string[] adUnits)
	{
		Debug.Log("IronSource: init " + appKey + " " + string.Join(",", adUnits));
		if (adUnits.Length == 0 || Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0) loadRewardedVideo();
	}

	public void onApplicationPause(bool isPaused) { }

	////////////////////////////////////////////////////////////////////////////////
	// Banner

	public void loadBanner(IronSourceBannerSize size, Enum position)
	{
		bool fail = FailLoads;
		Later(() =>
		{
			if (fail) IronSourceEvents.RaiseBannerAdLoadFailed(new IronSourceError());
			else IronSourceEvents.RaiseBannerAdLoaded();
		});
	}

	public void displayBanner() { }
	public void hideBanner() { }
	public void destroyBanner() { }

	////////////////////////////////////////////////////////////////////////////////
	// Interstitial

	public void loadInterstitial()
	{
		bool fail = FailLoads;
		Later(() =>
		{
			if (fail) IronSourceEvents.RaiseInterstitialAdLoadFailed(new IronSourceError());
			else
			{
				interstitialReady = true;
				IronSourceEvents.RaiseInterstitialAdReady();
			}
		});
	}

	public void showInterstitial()
	{
		if (!interstitialReady)
		{
			IronSourceEvents.RaiseInterstitialAdShowFailed(new IronSourceError());
			return;
		}
		interstitialReady = false;
		IronSourceEvents.RaiseInterstitialAdOpened();
		Later(() => IronSourceEvents.RaiseInterstitialAdClosed());
	}

	////////////////////////////////////////////////////////////////////////////////
	// Rewarded video

	public void loadRewardedVideo()
	{
		bool fail = FailLoads;
		Later(() =>
		{
			rewardedVideoAvailable = !fail;
			IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(rewardedVideoAvailable);
		});
	}

	public bool isRewardedVideoAvailable() { return rewardedVideoAvailable; }

	public void showRewardedVideo()
	{
		if (!rewardedVideoAvailable)
		{
			IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError());
			return;
		}
		rewardedVideoAvailable = false;
		IronSourceEvents.RaiseRewardedVideoAdOpened();
		IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(false);
		Later(() =>
		{
			IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement());
			IronSourceEvents.RaiseRewardedVideoAdClosed();
			loadRewardedVideo();
		});
	}
}

////////////////////////////////////////////////////////////////////////////////

// A behaviour in the real plugin (its prefab receives the native callbacks); here only its static events are used.
public class IronSourceEvents : MonoBehaviour
{
	public static event Action onBannerAdLoadedEvent;
	public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
	public static event Action onBannerAdLeftApplicationEvent;

	public static event Action onInterstitialAdReadyEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static event Action onInterstitialAdClickedEvent;
	public static event Action onInterstitialAdClosedEvent;

	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action onRewardedVideoAdClosedEvent;

	static IronSourceEvents()
	{
		PlayerLoop.OnReset += () =>
		{
			onBannerAdLoadedEvent = null; onBannerAdLoadFailedEvent = null; onBannerAdLeftApplicationEvent = null;
			onInterstitialAdReadyEvent = null; onInterstitialAdLoadFailedEvent = null; onInterstitialAdOpenedEvent = null;
			onInterstitialAdShowFailedEvent = null;
			onInterstitialAdClickedEvent = null; onInterstitialAdClosedEvent = null;
			onRewardedVideoAvailabilityChangedEvent = null; onRewardedVideoAdOpenedEvent = null;
			onRewardedVideoAdRewardedEvent = null; onRewardedVideoAdShowFailedEvent = null; onRewardedVideoAdClosedEvent = null;
		};
	}

	// The agent raises the events through these, since only this class may invoke them.
	internal static void RaiseBannerAdLoadFailed(IronSourceError a) { onBannerAdLoadFailedEvent?.Invoke(a); }
	internal static void RaiseBannerAdLoaded() { onBannerAdLoadedEvent?.Invoke(); }
	internal static void RaiseInterstitialAdClosed() { onInterstitialAdClosedEvent?.Invoke(); }
	internal static void RaiseInterstitialAdLoadFailed(IronSourceError a) { onInterstitialAdLoadFailedEvent?.Invoke(a); }
	internal static void RaiseInterstitialAdOpened() { onInterstitialAdOpenedEvent?.Invoke(); }
	internal static void RaiseInterstitialAdReady() { onInterstitialAdReadyEvent?.Invoke(); }
	internal static void RaiseInterstitialAdShowFailed(IronSourceError a) { onInterstitialAdShowFailedEvent?.Invoke(a); }
	internal static void RaiseRewardedVideoAdClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
	internal static void RaiseRewardedVideoAdOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
	internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement a) { onRewardedVideoAdRewardedEvent?.Invoke(a); }
	internal static void RaiseRewardedVideoAdShowFailed(IronSourceError a) { onRewardedVideoAdShowFailedEvent?.Invoke(a); }
	internal static void RaiseRewardedVideoAvailabilityChanged(bool a) { onRewardedVideoAvailabilityChangedEvent?.Invoke(a); }
}

public static class IronSourceAdUnits
{
	public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
	public static string INTERSTITIAL { get { return "interstitial"; } }
	public static string BANNER { get { return "banner"; } }
}

public class IronSourceBannerSize
{
	public static IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public class IronSourceError { }

public class IronSourcePlacement { }
