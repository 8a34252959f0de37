// Stand-in for the Google Mobile Ads (AdMob) plugin (namespace GoogleMobileAds.Api; plain stand-in, not the real SDK):
// nothing is fetched or drawn. A load answers on the engine loop (PlayerLoop.OnFrame, at the end of the frame, so the
// game sees it from the next frame): loaded, or failed while MobileAds.FailLoads is set. Show opens at once and the
// ad closes a frame later; a rewarded video rewards just before it closes.
// Gender and NativeAdType are declared by the game's own GoogleMobileAds files in src.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, Center }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
		public static readonly AdSize MediumRectangle = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class Reward : EventArgs { }

	////////////////////////////////////////////////////////////////////////////////

	public static class MobileAds
	{
		// Stand-in only, set by tests: every load fails while true. PlayerLoop.Reset clears it.
		public static bool FailLoads;

		static List<Action> pending = new List<Action>();

		static MobileAds()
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
			};
		}

		public static void Initialize(string appId) { Debug.Log("MobileAds: initialized " + appId); }

		internal static void Later(Action action) { pending.Add(action); }

		// Answers a load later: onLoaded, or onFailed while FailLoads is set.
		internal static void Load(Func<bool> alive, Action onLoaded, Action<AdFailedToLoadEventArgs> onFailed)
		{
			bool fail = FailLoads;
			Later(() =>
			{
				if (!alive()) return;
				if (fail) onFailed(new AdFailedToLoadEventArgs());
				else onLoaded();
			});
		}
	}

	public class BannerView
	{
		bool destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request)
		{
			MobileAds.Load(() => !destroyed, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
		}

		public void Show() { }
		public void Hide() { }
		public void Destroy() { destroyed = true; }
	}

	public class InterstitialAd
	{
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			MobileAds.Load(() => !destroyed, () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
				e => OnAdFailedToLoad?.Invoke(this, e));
		}

		public void Show()
		{
			if (!loaded || destroyed) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			MobileAds.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}

		public void Destroy() { destroyed = true; }
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		bool loaded;

		static RewardBasedVideoAd()
		{
			PlayerLoop.OnReset += () => instance = null;
		}

		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			MobileAds.Load(() => instance == this, () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
				e => OnAdFailedToLoad?.Invoke(this, e));
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			MobileAds.Later(() =>
			{
				if (instance != this) return;
				OnAdRewarded?.Invoke(this, new Reward());
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
