/*
 * Shows one cut-icon skin as a tile that can be chosen. Setup binds the skin, subscribes to
 * cut-icon changes so the selected frame tracks the current choice, and wires the decide button
 * according to lock state. Unlocked skins are chosen on click and send their open event once.
 * Locked WatchMovie skins play a rewarded video on click, and other locked skins stay disabled
 * with their condition text shown. After a video, the item runs unlocking again, drops its
 * subscription and calls Setup again to rebuild itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Wellano.Drive;
using Wellano.Mies;
using Wellano;

using Wellano.Xeno.Ads;

namespace Kitte.ScreenSkin
{

    public class CutIconItem : MonoBehaviour
    {

        private CutIconSkin skin;

        /// <summary>
        /// Disposing this stops ChangeSkin callbacks. Setup overwrites it, so an earlier
        /// subscription has to be disposed before Setup runs again, as WatchMovieInternal does.
        /// </summary>
        private System.IDisposable unsubscribeSkin;

        public ButtonEx buttonDecide;

        public Animator animator;

        public GameObject goImageFrame;
        public GameObject goImageSelectedFrame;

        public GameObject goLockSet;
        public TextMeshProUGUI textCondition;

        private void OnDestroy()
        {

            unsubscribeSkin?.Dispose();

        }

        public void Setup(CutIconSkin skin)
        {

            this.skin = skin;

            // Clears handlers from an earlier Setup so that running Setup again does not stack
            // click listeners.
            buttonDecide.OnClick.RemoveAllListeners();

            animator.runtimeAnimatorController = skin.animatorController;

            unsubscribeSkin = Core.GetAO<SkinManagement>().SubscribeCutIcon(ChangeSkin);

            if (Core.GetAO<SkinManagement>().IsUnlocked(skin))
            {
                goLockSet.SetActive(false);

                buttonDecide.enabled = true;
                buttonDecide.OnClick.AddListener(() => DecideSkin());

                // The key's presence marks the event as sent, so it fires only on the first Setup
                // that finds the skin unlocked. Only HasKey is checked; the stored 0 is not read.
                if (!StringCondition.IsNullOrEmpty(skin.openEventName) && !PlayerPrefs.HasKey(skin.openEventName))
                {
                    
                    UnityEngine.Analytics.AnalyticsEvent.Custom(skin.openEventName);

                    PlayerPrefs.SetInt(skin.openEventName, 0);
                    PlayerPrefs.Save();

                }
            }
            else
            {

                // Locked tiles stay clickable only for WatchMovie skins, whose click starts a
                // rewarded video.
                goLockSet.SetActive(true);

                if (skin.category == AchievementCategory.WatchMovie)
                {
                    buttonDecide.enabled = true;
                    buttonDecide.OnClick.AddListener(() => WatchMovie());
                }
                else
                {
                    buttonDecide.enabled = false;                    
                }

                textCondition.SetText(Core.GetAO<SkinManagement>().CreateConditionText(skin));

            }

        }


        private void WatchMovie()
        {

            Core.StartCoroutine(() => WatchMovieInternal());

        }


        private System.Collections.IEnumerator WatchMovieInternal()
        {

            Core.Get<IOrchestra>().TouchBlocker.Enable();

            {

                var gateway = Core.Get<IAds>().Get<IRewardBasedVideo>();

                gateway.Show();

                // Waits for the video to close before loading the next ad and checking IsRewarded.
                yield return gateway.WaitClosed();

                gateway.Load();

                if (gateway.IsRewarded)
                {

                    // Counts rewarded views per skin. A missing key reads 0, so the first reward
                    // stores 1; for event name "x" a second reward stores 2 under
                    // "num_watch_movie_x".
                    var key = "num_watch_movie_" + skin.openEventName;
                    var count = PlayerPrefs.GetInt(key) + 1;

                    PlayerPrefs.SetInt(key, count);

                    PlayerPrefs.Save();

                }

            }

            // Touches are unblocked whether or not a reward was earned. Unlocking then runs again,
            // and the item is rebuilt; the old subscription is disposed first because Setup
            // subscribes again.
            Core.Get<IOrchestra>().TouchBlocker.Disable();

            Core.GetAO<SkinManagement>().UnlockAll();
            unsubscribeSkin?.Dispose();
            Setup(skin);

        }

        private void DecideSkin()
        {

            if (!StringCondition.IsNullOrEmpty(skin.useEventName))
            {
                UnityEngine.Analytics.AnalyticsEvent.Custom(skin.useEventName);
            }

            Core.GetAO<SkinManagement>().SetCutIcon(skin);

        }

        private void ChangeSkin(CutIconSkin skinNew)
        {

            // Compares by reference. The item holding the new skin shows the selected frame, and
            // any other item shows the plain frame.
            if (skin == skinNew)
            {
                goImageFrame.SetActive(false);
                goImageSelectedFrame.SetActive(true);
            }
            else
            {
                goImageFrame.SetActive(true);
                goImageSelectedFrame.SetActive(false);

            }

        }

    }

}
