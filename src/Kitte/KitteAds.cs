/*
 * Decides when to show interstitial, banner and centre rectangle ("trap") ads, keeping a play
 * counter and accumulated seconds in PlayerPrefs under "interstitial_count" and
 * "interstitial_time", with thresholds read from RemoteSettings. The Japanese locale triggers on
 * multiples of the counter; other locales wait until a stage threshold and then compare the
 * counter or the time against a limit, resetting it when an ad is shown. Show runs as a coroutine
 * that blocks touches until the interstitial closes and then reloads it. The trap rectangle is
 * built on Enter and rebuilt on each HideTrap, and IsTrap reports a pending trap once.
 */
using Wellano;
using Wellano.AdGeneration;
using Wellano.Xeno.Ads;
using System;
using System.Collections;
using UnityEngine;

namespace Kitte
{
    public class KitteAds : IAddOn
    {
        DateTime startDateTime;
        bool isStart;
        /// <summary>
        /// Set by TryShowJapan and cleared by IsTrap when read.
        /// </summary>
        bool isTrap;
        public IRectangle RectangleTrap { get; private set; }

        public void Enter()
        {
            CreateTrap();
        }

        public void Exit()
        {

        }

        public void AddCount()
        {
            // A missing key reads as 0, so the first call stores 1.
            var count = PlayerPrefs.GetInt("interstitial_count");
            PlayerPrefs.SetInt("interstitial_count", count + 1);
            PlayerPrefs.Save();
        }

        public void StartTime()
        {
            // A second StartTime before EndTime is ignored, so timing runs from the first start.
            if (!isStart)
            {
                isStart = true;
                startDateTime = DateTime.UtcNow;
            }
        }

        public void EndTime()
        {
            if (isStart)
            {
                var time = PlayerPrefs.GetFloat("interstitial_time");
                // Adds the elapsed seconds to the stored total; EndTime without a prior StartTime
                // adds nothing and only resets the flag.
                PlayerPrefs.SetFloat("interstitial_time", time + (float)(DateTime.UtcNow - startDateTime).TotalSeconds);
                PlayerPrefs.Save();
            }
            isStart = false;
        }

        public void ShowNormal()
        {
            // Range(1, 101) on ints yields 1 to 100 inclusive, so ratio is a percentage: the
            // default 100 always picks the rectangle, and 30 picks it about 30% of the time.
            var ratio = RemoteSettings.GetInt("android_ad_ratio_admob", 100);
            var random = UnityEngine.Random.Range(1, 101);
            if (random <= ratio)
            {
                KitteDef.InvokeWithoutIpad(() => Core.Get<IAds>().Get<IRectangle>().Show());
            }
            else
            {
                KitteDef.InvokeWithoutIpad(() => Core.Get<IAdGeneration>().ShowBottom());
            }
        }

        public void HideNormal()
        {
            Core.Get<IAdGeneration>().Hide();
            // Destroys and recreates the bottom rectangle, then loads and hides it, so the next
            // ShowNormal has a loaded banner.
            Core.Get<IAds>().Get<IRectangle>().Destroy();
            Core.Get<IAds>().Get<IRectangle>().Create(AdBannerPosition.Bottom);
            Core.Get<IAds>().Get<IRectangle>().Load();
            Core.Get<IAds>().Get<IRectangle>().Hide();
        }

        public void ShowTrap()
        {
            // Same percentage draw as ShowNormal, choosing between the trap rectangle and the
            // centre ad.
            var ratio = RemoteSettings.GetInt("android_trap_ratio_admob", 100);
            var random = UnityEngine.Random.Range(1, 101);
            if (random <= ratio)
            {
                KitteDef.InvokeWithoutIpad(() => RectangleTrap.Show());
            }
            else
            {
                KitteDef.InvokeWithoutIpad(() => Core.Get<IAdGeneration>().ShowCenter());
            }
        }

        public void HideTrap()
        {
            Core.Get<IAdGeneration>().Hide();
            RectangleTrap.Destroy();
            CreateTrap();
        }

        public void CreateTrap()
        {
            // Builds a new instance on each call; HideTrap destroys the previous one first.
            RectangleTrap = new RectangleAdmob();
            RectangleTrap.Enter(Core.Get<Ads>());
            RectangleTrap.Create(AdBannerPosition.Center);
            RectangleTrap.Load();
            RectangleTrap.Hide();
        }

        public bool IsTrap()
        {
            // Reading the flag consumes it, so one pending trap is reported only once.
            if (isTrap)
            {
                isTrap = false;
                return true;
            }
            return false;
        }

        public void TryShow()
        {
            if (Core.Get<ILocalize>().IsJapanese)
            {
                TryShowJapan();
            }
            else
            {
                TryShowGlobal();
            }
        }

        void TryShowJapan()
        {
            var count = PlayerPrefs.GetInt("interstitial_count");
            var adTiming = RemoteSettings.GetInt("ja_ad_timing", 3);
            var trapTiming = RemoteSettings.GetInt("ja_trap_timing", 15);

            // Uses the stored counter without resetting it. With the defaults, count 9 shows an
            // interstitial, count 10 does neither, and count 0 also shows one because 0 % 3 is 0.
            if (count % adTiming == 0)
            {
                Core.StartCoroutine(() => Show());
            }
            else if (count % trapTiming == 0)
            {
                isTrap = true;
            }
        }

        void TryShowGlobal()
        {
            var adStart = RemoteSettings.GetInt("ad_start", 25);
            // With the default 25, ads start from stage index 24, the 25th stage.
            if (Core.GetAO<StageManagement>().SelectedStageIndex >= adStart - 1)
            {
                var adType = RemoteSettings.GetInt("ad_types", 1);
                if (adType == 2)
                {
                    var time = PlayerPrefs.GetFloat("interstitial_time");
                    var adTiming = RemoteSettings.GetFloat("ad_timing_3", 10f);
                    if (time >= adTiming)
                    {
                        // The stored time resets as soon as the coroutine starts, not when the ad
                        // closes.
                        Core.StartCoroutine(() => Show());
                        PlayerPrefs.SetFloat("interstitial_time", 0f);
                        PlayerPrefs.Save();
                    }
                }
                else
                {
                    var count = PlayerPrefs.GetInt("interstitial_count");
                    var adTiming = RemoteSettings.GetInt("ad_timing_2", 3);

                    // Shows once the counter reaches the limit and resets it to 0, so with the
                    // default 3 an ad appears at every third count.
                    if (count >= adTiming)
                    {
                        Core.StartCoroutine(() => Show());
                        PlayerPrefs.SetInt("interstitial_count", 0);
                        PlayerPrefs.Save();
                    }
                }
            }
        }

        IEnumerator Show()
        {
            // Touch input stays blocked from showing until the interstitial closes and a new one
            // is requested.
            Core.Get<IOrchestra>().TouchBlocker.Enable();
            var ads = Core.Get<IAds>();
            var interstitial = ads.Get<IInterstitial>();
            interstitial.Show();
            yield return interstitial.WaitClosed();
            interstitial.Load();
            Core.Get<IOrchestra>().TouchBlocker.Disable();
        }
    }
}
