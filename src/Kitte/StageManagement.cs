/*
 * Holds the loaded stage pack and the selected stage index, and maps them to scene compositions,
 * saved scores and analytics events. LoadStagePack must finish before SelectedStage, Stages,
 * PlayStage, OpenNextStage or PlayNextStage read the pack. Progress lives in PlayerPrefs:
 * "current_stage" is the newest opened index and "Score_<index>" the best score per stage, both
 * reading 0 when missing. SendEventStartStage reports every start, plus first-start events once
 * per stage guarded by a "LevelStart_<index>" key.
 */
using Wellano;
using Wellano.Drive;
using Wellano.Furin;
using Wellano.TenJin;
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;

namespace Kitte
{
    public class StageManagement : IAddOn
    {
        public ResourceHandler<KitteStagePack> rHandleStagePack;

        /// <summary>
        /// Changed only by DecideStage and PlayNextStage.
        /// </summary>
        public int SelectedStageIndex
        {
            get;
            private set;
        }

        public int SelectedLevel
        {
            get;
            set;
        }

        public KitteStage SelectedStage
        {
            get
            {
                return rHandleStagePack.Value.stages[SelectedStageIndex];
            }
        }

        public KitteStage[] Stages
        {
            get
            {
                return rHandleStagePack.Value.stages;
            }
        }

        public void Enter()
        {
            
        }

        public void Exit()
        {
            rHandleStagePack?.Dispose();
        }

        public void DecideStage()
        {
            SelectedStageIndex = PlayerPrefs.GetInt("current_stage");
        }

        public void DecideStage(int index)
        {
            SelectedStageIndex = index;
        }

        public IEnumerator LoadStagePack()
        {
            rHandleStagePack = Core.Get<IDrive>().Get<Wellano.Drive.ULoad>().Load(KitteDef.GetStagePackPath(), new ResourcesLoader<KitteStagePack>());
            yield return rHandleStagePack.WaitReady();
        }

        public void PlayStage(bool withTutorial = true)
        {
            // Stage indices 0 and 18 open tutorial compositions only when withTutorial is true;
            // PlayNextStage passes the default true.
            if (withTutorial && SelectedStageIndex == 0)
            {
                Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("NormalGameWithTutorial", CoreDef.DEFAULT_FADE_TIME);
            }
            else if(withTutorial && SelectedStageIndex == 18)
            {
                Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("ReduceGameWithTutorial", CoreDef.DEFAULT_FADE_TIME);
            }
            else if(SelectedStage.settings.gameType == GameType.Cut)
            {
                Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("ReduceGame", CoreDef.DEFAULT_FADE_TIME);
            }
            else
            {
                Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("NormalGame", CoreDef.DEFAULT_FADE_TIME);
            }
        }

        public void SaveScore(Score score)
        {
            var key = "Score_" + SelectedStageIndex;
            // Keeps only a higher score; a missing key reads 0, so a first score of 0 is not
            // written.
            if (PlayerPrefs.GetInt(key) < (int)score)
            {
                PlayerPrefs.SetInt(key, (int)score);
                PlayerPrefs.Save();
            }
        }

        public void OpenNextStage()
        {
            var index = SelectedStageIndex + 1;
            // Does nothing when the current stage is the last one.
            if (index < rHandleStagePack.Value.stages.Length)
            {
                var key = "Score_" + index;
                // A missing key also reads 0, so only a stored negative score marks the stage as
                // not yet opened; opening sets its score to 0 and moves "current_stage" to it.
                if (PlayerPrefs.GetInt(key) < 0)
                {
                    PlayerPrefs.SetInt(key, 0);
                    PlayerPrefs.SetInt("current_stage", index);
                    PlayerPrefs.Save();
                }
            }
        }

        public void PlayNextStage()
        {
            // Past the last stage, returns to the "Top" composition instead of advancing.
            if(SelectedStageIndex + 1 < rHandleStagePack.Value.stages.Length)
            {
                SelectedStageIndex++;
                PlayStage();
            }
            else
            {
                Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("Top", CoreDef.DEFAULT_FADE_TIME);
            }
        }

        public void SendEventStartStage()
        {
            var dictionary = new System.Collections.Generic.Dictionary<string, object>();
            // Analytics use a 1-based stage number: index 0 is reported as 1.
            dictionary.Add("stage_index", SelectedStageIndex + 1);
            AnalyticsEvent.GameStart(dictionary);

            var key = "LevelStart_" + SelectedStageIndex;
            if (!PlayerPrefs.HasKey(key))
            {
                var standardDictionary = new System.Collections.Generic.Dictionary<string, object>();
                standardDictionary.Add("stage_index", SelectedStageIndex + 1);
                AnalyticsEvent.LevelStart("standard_game", standardDictionary);

                var customDictionary = new System.Collections.Generic.Dictionary<string, object>();
                customDictionary.Add("stage_index", SelectedStageIndex + 1);
                AnalyticsEvent.Custom(KitteDef.UNITY_ANALYTICS_LEVEL_NAME_WITH_DAY, customDictionary);

                // Indices 0, 9 and 29 are stages 1, 10 and 30, matching the event names.
                if (SelectedStageIndex == 0)
                {
                    Core.Get<ITenJin>().SendEvent("first_play_1");
                }
                else if(SelectedStageIndex == 9)
                {
                    Core.Get<ITenJin>().SendEvent("first_play_10");
                }
                else if (SelectedStageIndex == 29)
                {
                    Core.Get<ITenJin>().SendEvent("first_play_30");
                }
                
                // The marker is set after the events are sent, so later starts of this stage skip
                // the first-start events.
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.Save();
            }
        }
    }
}
