/*
 * One tile in the stage grid. SetInfo stores the stage and its global index, then reads the saved
 * score from PlayerPrefs. It sets the number label, lock, stars and perfect mark, and draws the
 * stage's shapes as UI previews. Clicking the tile selects the stage by index and starts play
 * through StageManagement. The click listener is added in Awake, so SetInfo only fills in data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Wellano.Mies;
using Wellano;
using MeshSlicer;

namespace Kitte.ScreenStage
{

    public class StageItem : MonoBehaviour
    {

        public ButtonEx button;
        public Image imageBackground;
        public Image imagePerfect;
        public GameObject gameObjectLock;
        /// <summary>
        /// Three star objects, indexed 0 to 2; each score case sets all three.
        /// </summary>
        public GameObject[] gameObjectStars;

        public Transform transformUIShapeRoot;
        public GameObject prefabUIShape;

        public TextMeshProUGUI textNumber;


        private Score score;
        private IScreenBehaviour behaviour;
        private int index;
        private KitteStage stage;


        public void Awake()
        {

            behaviour = GetComponentInParent<IScreenBehaviour>();

            button.OnClick.AddListener(() =>
            {

                Decide();

            });

        }




        public void SetInfo(int i, KitteStage stage)
        {

            this.stage = stage;
            index = i;
            // The key is "Score_" plus the index, so index 27 reads "Score_27". A missing key
            // reads 0, and the int is cast directly to Score.
            score = (Score)PlayerPrefs.GetInt("Score_" + index);

            // Labels are 1-based: index 0 shows "1".
            textNumber.SetText((i + 1).ToString());

            SetupScore();
            SetupUIShape();

        }

        private void SetupScore()
        {

            // A Score value with no case here leaves the tile in its prefab state.
            switch (score)
            {
                // A locked tile disables its button, so Decide cannot run for it.
                case Score.Lock:
                    button.enabled = false;
                    gameObjectLock.SetActive(true);
                    gameObjectStars[0].SetActive(false);
                    gameObjectStars[1].SetActive(false);
                    gameObjectStars[2].SetActive(false);
                    imagePerfect.enabled = false;
                    break;
                case Score.NotClear:
                    button.enabled = true;
                    gameObjectLock.SetActive(false);
                    gameObjectStars[0].SetActive(false);
                    gameObjectStars[1].SetActive(false);
                    gameObjectStars[2].SetActive(false);
                    imagePerfect.enabled = false;
                    break;
                case Score.Good:
                    button.enabled = true;
                    gameObjectLock.SetActive(false);
                    gameObjectStars[0].SetActive(true);
                    gameObjectStars[1].SetActive(false);
                    gameObjectStars[2].SetActive(false);
                    imagePerfect.enabled = false;
                    break;
                case Score.Great:
                    button.enabled = true;
                    gameObjectLock.SetActive(false);
                    gameObjectStars[0].SetActive(true);
                    gameObjectStars[1].SetActive(true);
                    gameObjectStars[2].SetActive(false);
                    imagePerfect.enabled = false;
                    break;
                case Score.Perfect:
                    button.enabled = true;
                    gameObjectLock.SetActive(false);
                    gameObjectStars[0].SetActive(true);
                    gameObjectStars[1].SetActive(true);
                    gameObjectStars[2].SetActive(true);
                    imagePerfect.enabled = true;
                    break;

            }

        }


        private void SetupUIShape()
        {

            // Creates one new UI shape per stage shape from prefabUIShape, so each SetInfo call
            // adds another set.
            for (var i = 0; i < stage.settings.shapes.Length; i++)
            {

                var shape = stage.settings.shapes[i];
                var go = Instantiate(prefabUIShape, transformUIShapeRoot);
                var ui = go.GetComponent<UIShape>();

                // Divisible shapes use graphicsDivisible and move to the first sibling, which
                // draws behind. Other shapes use graphicsIndivisible and move to the last sibling,
                // which draws on top.
                if (shape.sliceType == SliceType.Divisible)
                {

                    // Color style fills with one body color; any other style uses a top-to-bottom
                    // gradient.
                    if (stage.graphicsDivisible.graphicsType == KitteGraphicsType.Color)
                    {
                        ui.SetColorShape(shape.points, stage.graphicsDivisible.colorBody);
                    }
                    else
                    {
                        ui.SetGradientShape(shape.points, stage.graphicsDivisible.colorTop, stage.graphicsDivisible.colorBottom);
                    }
                    go.transform.SetAsFirstSibling();
                }
                else
                {
                    if (stage.graphicsIndivisible.graphicsType == KitteGraphicsType.Color)
                    {
                        ui.SetColorShape(shape.points, stage.graphicsIndivisible.colorBody);
                    }
                    else
                    {
                        ui.SetGradientShape(shape.points, stage.graphicsIndivisible.colorTop, stage.graphicsIndivisible.colorBottom);
                    }
                    go.transform.SetAsLastSibling();
                }


                go.SetActive(true);

            }

        }



        private void Decide()
        {

            // PlayStage takes no stage, so DecideStage has to record the index first.
            Core.GetAO<StageManagement>().DecideStage(index);
            Core.GetAO<StageManagement>().PlayStage(true);

        }

    }

}
