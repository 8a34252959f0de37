/*
 * One entry in the level list. From the saved current stage it decides whether its level is locked
 * and which stage represents it. Once the level screen is ready, it shows the level's star total
 * and draws that stage's shapes from the shared stage pack. Clicking an unlocked entry stores the
 * level and moves to stage selection.
 */
using System.Collections;
using DG.Tweening;
using Wellano;
using Wellano.Mies;
using MeshSlicer;
using TMPro;
using UnityEngine;

namespace Kitte.ScreenLevel {

    public class LevelItem : PartBehaviour<ScreenLevelDomain> {

        public int level;

        public int stageIndex;

        public GameObject gameObjectLockSet;

        public ButtonEx buttonSelectedLevel;

        public TextMeshProUGUI textTotalStars;

        public Transform transformUIShapeRoot;

        public GameObject prefabUIShape;

        /// <summary>
        /// Levels hold 25 stages. With current_stage 57 the highest open level is 2: level 3 is
        /// locked and uses stage 75, level 2 uses stage 57, and level 1 uses its last stage, 49. A
        /// missing key reads as 0, so only level 0 is open.
        /// </summary>
        protected override void AwakePart() {

            buttonSelectedLevel.OnClick.AddListener(() => Decide());

            int currentStageIndex = PlayerPrefs.GetInt("current_stage");
            int maxLevel = currentStageIndex / 25;

            bool isLock = false;

            if(level > maxLevel) {

                stageIndex = level * 25;
                isLock = true;

            } else if(level == maxLevel) {

                stageIndex = currentStageIndex;

            } else {

                stageIndex = ((level + 1) * 25) - 1;

            }

            gameObjectLockSet.SetActive(isLock);
            buttonSelectedLevel.enabled = !isLock;

        }

        /// <summary>
        /// Waits for ScreenLevel to report ready before StartPart reads the stage pack.
        /// </summary>
        protected override IEnumerator WarmUpPart() {

            yield return new WaitUntil(() => domain.Behaviour.IsReady());

        }

        protected override void StartPart() {

            textTotalStars.SetText(KitteDef.CreateTextTotalStar(level * 25, (level + 1) * 25));

            SetupUIShape();

        }

        protected override void OnDestroyPart() {

        }

        private void Decide() {

            Core.GetAO<StageManagement>().SelectedLevel = level;
            Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("StageSelect", CoreDef.DEFAULT_FADE_TIME);

        }

        /// <summary>
        /// Creates one UI shape per shape of the chosen stage. Each is coloured with the divisible
        /// or indivisible graphics, as a flat colour or a gradient depending on graphicsType.
        /// </summary>
        private void SetupUIShape() {

            KitteStage stage = domain.rHandleStagePack.Value.stages[stageIndex];

            for(int i = 0; i < stage.settings.shapes.Length; i++) {

                Shape currentShape = stage.settings.shapes[i];

                GameObject newObj = Instantiate(prefabUIShape, transformUIShapeRoot);
                UIShape uiShape = newObj.GetComponent<UIShape>();

                if(currentShape.sliceType == SliceType.Divisible) {

                    if(stage.graphicsDivisible.graphicsType == KitteGraphicsType.Color) {
                        uiShape.SetColorShape(currentShape.points, stage.graphicsDivisible.colorBody);
                    } else {
                        uiShape.SetGradientShape(currentShape.points, stage.graphicsDivisible.colorTop, stage.graphicsDivisible.colorBottom);
                    }
                    // Divisible shapes are drawn first and indivisible ones last, so the
                    // indivisible ones draw on top.
                    newObj.transform.SetAsFirstSibling();

                } else {

                    if(stage.graphicsIndivisible.graphicsType == KitteGraphicsType.Color) {
                        uiShape.SetColorShape(currentShape.points, stage.graphicsIndivisible.colorBody);
                    } else {
                        uiShape.SetGradientShape(currentShape.points, stage.graphicsIndivisible.colorTop, stage.graphicsIndivisible.colorBottom);
                    }
                    newObj.transform.SetAsLastSibling();

                }

                newObj.SetActive(true);

            }
        }



    }

}
