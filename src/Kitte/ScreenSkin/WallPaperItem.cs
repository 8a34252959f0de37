/*
 * Drives one wallpaper tile in the grid. Setup shows the sprite and subscribes to wallpaper
 * changes so the selected frame follows the current choice. It then wires the button: unlocked
 * skins can be chosen, locked ones show a condition text, and locked watch-movie skins play a
 * rewarded video. After the video, the item disposes its subscription and calls Setup again to
 * refresh its lock state.
 */
using System;
using System.Collections;
using Wellano;
using Wellano.Mies;
using Wellano.Xeno.Ads;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace Kitte.ScreenSkin
{
    public class WallPaperItem : MonoBehaviour
    {
        private WallPaperSkin skin;
        /// <summary>
        /// The handle is disposed on destroy and before a re-Setup, so no tile holds two
        /// subscriptions.
        /// </summary>
        private IDisposable unsubscribeSkin;

        public ButtonEx buttonDecide;

        public Image imageBackground;
        public GameObject goImageFrame;
        public GameObject goImageSelectedFrame;
        public GameObject goLockSet;
        public TextMeshProUGUI textCondition;

        private void OnDestroy()
        {
            unsubscribeSkin?.Dispose();
        }

        public void Setup(WallPaperSkin skin)
        {
            this.skin = skin;
            // Clearing the listeners first means a repeat Setup call doesn't stack click handlers.
            buttonDecide.OnClick.RemoveAllListeners();
            imageBackground.sprite = skin.sprite;

            unsubscribeSkin = Core.GetAO<SkinManagement>().SubscribeWallPaper(ChangeSkin);

            if (Core.GetAO<SkinManagement>().IsUnlocked(skin))
            {
                goLockSet.SetActive(false);

                buttonDecide.enabled = true;
                buttonDecide.OnClick.AddListener(() =>
                {
                    DecideSkin();
                });

                // The PlayerPrefs key works as a once-per-device flag, so the open event is sent
                // only the first time the unlocked tile is set up. Only the key's presence is
                // checked; the stored 0 is never read.
                if (!skin.openEventName.IsNullOrEmpty() && !PlayerPrefs.HasKey(skin.openEventName))
                {
                    AnalyticsEvent.Custom(skin.openEventName);
                    PlayerPrefs.SetInt(skin.openEventName, 0);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                goLockSet.SetActive(true);

                // Of the locked skins, only watch-movie ones keep the button active. Every other
                // locked tile is inert apart from its condition text.
                if (skin.category == AchievementCategory.WatchMovie)
                {
                    buttonDecide.enabled = true;
                    buttonDecide.OnClick.AddListener(() =>
                    {
                        WatchMovie();
                    });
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

        private IEnumerator WatchMovieInternal()
        {
            // Touches are blocked while the ad is shown and awaited, then unblocked once it
            // closes.
            Core.Get<IOrchestra>().TouchBlocker.Enable();

            {
                var gateway = Core.Get<IAds>().Get<IRewardBasedVideo>();
                gateway.Show();
                yield return gateway.WaitClosed();
                // This loads the next video right after the current one closes.
                gateway.Load();

                // A counter per skin, keyed by its open event name, counts rewarded views. A
                // missing key reads as 0, so the first reward stores 1.
                if (gateway.IsRewarded)
                {
                    var key = "num_watch_movie_" + skin.openEventName;
                    var count = PlayerPrefs.GetInt(key) + 1;
                    PlayerPrefs.SetInt(key, count);
                    PlayerPrefs.Save();
                }
            }

            Core.Get<IOrchestra>().TouchBlocker.Disable();

            // This runs after the ad closes whatever IsRewarded was. Setup is then re-run so the
            // tile picks up the new lock state and button handler.
            Core.GetAO<SkinManagement>().UnlockAll();

            unsubscribeSkin?.Dispose();
            Setup(skin);
        }

        private void DecideSkin()
        {
            if (!skin.useEventName.IsNullOrEmpty())
            {
                AnalyticsEvent.Custom(skin.useEventName);
            }
            Core.GetAO<SkinManagement>().SetWallPaper(skin);
        }

        /// <summary>
        /// Skins are compared with ==, so only the tile holding the newly set skin shows the
        /// selected frame. Every other tile shows the plain frame.
        /// </summary>
        private void ChangeSkin(WallPaperSkin skinNew)
        {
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
