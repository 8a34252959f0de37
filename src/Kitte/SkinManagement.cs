/*
 * Loads the skin pack and tracks the selected wallpaper and cut-icon skins as reactive properties
 * whose Guids are kept in PlayerPrefs. Enter must run before LoadSkinPack, because it creates the
 * properties that LoadSkinPack assigns. LoadSkinPack restores the saved choice or, on first run,
 * picks the first skin in each list and stores it. The unlock checks compare each skin's value to
 * stored progress, and UnlockAll sends an analytics event and shows a dialog once per skin, using
 * a PlayerPrefs key named after the skin's event as the marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Kitte.ScreenSkin;
using Wellano;
using Wellano.Drive;
using UniRx;
using UnityEngine;
using UnityEngine.Analytics;

namespace Kitte
{
    public class SkinManagement : IAddOn
    {
        public bool                                 isRecentlyWatchedWallPaper;
        public ResourceHandler<SkinPack>            rHandlerSkinPack;
        public ReactiveProperty<WallPaperSkin>      WallPaperSkinCurrent { get; private set; }
        public ReactiveProperty<CutIconSkin>        CutIconSkinCurrent { get; private set; }

        public void Enter()
        {
            isRecentlyWatchedWallPaper = true;
            WallPaperSkinCurrent = new ReactiveProperty<WallPaperSkin>();
            CutIconSkinCurrent = new ReactiveProperty<CutIconSkin>();
        }

        public void Exit()
        {
            rHandlerSkinPack?.Dispose();
        }

        public IEnumerator LoadSkinPack()
        {
            rHandlerSkinPack = Core.Get<IDrive>().Get<ULoad>().Load("Skin/SkinPack", new ResourcesLoader<SkinPack>());
            yield return rHandlerSkinPack.WaitReady();

            // Only the wallpaper key is checked; the cut-icon key is then read as well. If no skin
            // carries the saved Guid, Find yields the default value.
            if (PlayerPrefs.HasKey("wall_paper_skin"))
            {
                var guidWallPaper = new Guid(PlayerPrefs.GetString("wall_paper_skin"));
                var guidCutIcon = new Guid(PlayerPrefs.GetString("cut_icon_skin"));
                WallPaperSkinCurrent.Value = rHandlerSkinPack.Value.wallPaperSkins.Find(skin => skin.Guid == guidWallPaper);
                CutIconSkinCurrent.Value = rHandlerSkinPack.Value.cutIconSkins.Find(skin => skin.Guid == guidCutIcon);
            }
            else
            {
                // The first skin of each list is the default and is stored so later runs take the
                // restore branch.
                WallPaperSkinCurrent.Value = rHandlerSkinPack.Value.wallPaperSkins[0];
                CutIconSkinCurrent.Value = rHandlerSkinPack.Value.cutIconSkins[0];
                PlayerPrefs.SetString("wall_paper_skin", WallPaperSkinCurrent.Value.Guid.ToString());
                PlayerPrefs.SetString("cut_icon_skin", CutIconSkinCurrent.Value.Guid.ToString());
            }
        }

        public IDisposable SubscribeWallPaper(Action<WallPaperSkin> action)
        {
            // A UniRx ReactiveProperty delivers its current value to a new subscriber at once,
            // then each change; disposing the result stops delivery.
            return WallPaperSkinCurrent.Subscribe(action);
        }

        public IDisposable SubscribeCutIcon(Action<CutIconSkin> action)
        {
            return CutIconSkinCurrent.Subscribe(action);
        }

        public void SetWallPaper(WallPaperSkin skin)
        {
            WallPaperSkinCurrent.Value = skin;
            // No PlayerPrefs.Save here, so the Guid is written to disk the next time PlayerPrefs
            // is saved.
            PlayerPrefs.SetString("wall_paper_skin", skin.Guid.ToString());
        }

        public void SetCutIcon(CutIconSkin skin)
        {
            CutIconSkinCurrent.Value = skin;
            PlayerPrefs.SetString("cut_icon_skin", skin.Guid.ToString());
        }

        /// <summary>
        /// Builds the label from the category and value, e.g. ClearStage with value 5 gives
        /// "Stage5" and GetStar with 12 gives "12 stars"; other categories give "Lock".
        /// </summary>
        public string CreateConditionText(Skin skin)
        {
            switch (skin.category)
            {
                case AchievementCategory.ContinuousLogin:
                    return "Day" + skin.value;
                case AchievementCategory.ClearStage:
                    return "Stage" + skin.value;
                case AchievementCategory.GetStar:
                    return skin.value + " stars";
                case AchievementCategory.WatchMovie:
                    return "Watch " + skin.value + " ads";
                default:
                    return "Lock";
            }
        }

        public bool IsUnlocked(Skin skin)
        {
            switch (skin.category)
            {
                case AchievementCategory.Default:
                    return true;
                case AchievementCategory.ContinuousLogin:
                    // Needs one more than the value: a skin with value 3 unlocks when the stored
                    // maximum streak is 4 or more.
                    if(PlayerPrefs.GetInt(CoreDef.PP_KEY_MAX_CONTINUOUS_LOGIN) >= skin.value + 1)
                    {
                        return true;
                    }
                    break;
                case AchievementCategory.ClearStage:
                    // "current_stage" holds the index of the newest opened stage, so a value of 5
                    // unlocks once that index reaches 5.
                    if(PlayerPrefs.GetInt("current_stage") >= skin.value)
                    {
                        return true;
                    }
                    break;
                case AchievementCategory.GetStar:
                    // Sums stars over every stage, from index 0 to the last.
                    if(KitteDef.SumStars(0, Core.GetAO<StageManagement>().Stages.Length - 1) >= skin.value)
                    {
                        return true;
                    }
                    break;
                case AchievementCategory.WatchMovie:
                    // Each skin has its own watch counter key built from its event name.
                    if(PlayerPrefs.GetInt("num_watch_movie_" + skin.openEventName) >= skin.value)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Announces newly unlocked skins: the first time a skin passes IsUnlocked, its event name
        /// is sent to analytics and stored as a key with value 0, and the dialog appears; after
        /// that HasKey skips it. Skins with an empty event name are never announced.
        /// </summary>
        public void UnlockAll()
        {
            foreach (var skin in rHandlerSkinPack.Value.wallPaperSkins)
            {
                if (IsUnlocked(skin))
                {
                    if (!skin.openEventName.IsNullOrEmpty())
                    {
                        if (!PlayerPrefs.HasKey(skin.openEventName))
                        {
                            AnalyticsEvent.Custom(skin.openEventName);
                            PlayerPrefs.SetInt(skin.openEventName, 0);
                            PlayerPrefs.Save();
                            ShowUnlockDialog(skin);
                        }
                    }
                }
            }

            foreach (var skin in rHandlerSkinPack.Value.cutIconSkins)
            {
                if (IsUnlocked(skin))
                {
                    if (!skin.openEventName.IsNullOrEmpty())
                    {
                        if (!PlayerPrefs.HasKey(skin.openEventName))
                        {
                            AnalyticsEvent.Custom(skin.openEventName);
                            PlayerPrefs.SetInt(skin.openEventName, 0);
                            PlayerPrefs.Save();
                            ShowUnlockDialog(skin);
                        }
                    }
                }
            }
        }

        public void ShowUnlockDialog(Skin skin)
        {
            // Creates the dialog from the prefab in the skin pack and passes it the skin to
            // display.
            Core.Get<IOrchestra>().Get<UManageDialog>().CreateDialog(rHandlerSkinPack.Value.prefabDialogSkinUnlocked)
                .GetComponent<DialogSkinUnlocked>().SetSkin(skin);
        }
    }
}
