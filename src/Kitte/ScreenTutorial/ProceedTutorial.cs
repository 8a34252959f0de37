/*
 * Steps the tutorial spotlight through six markers. Each Next call moves and resizes the hollow
 * over the current marker, swaps which tip object is visible, shows that step's text, and then
 * advances index. Init must run first so the hollow starts closed and every tip is hidden. The
 * call after the sixth step widens the hollow. When that tween completes, it deactivates the
 * tutorial screen and reports completion to Unity Analytics.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Wellano;

namespace Kitte.ScreenTutorial
{
    public class ProceedTutorial : UnitUseCase<ScreenTutorialDomain>
    {
        public const float MOVE_ANIMATION_DURATION = 0.3f;
        public const float RADIUS_ANIMATION_DURATION = 0.3f;

        /// <summary>
        /// There is one radius per step, and the sixth step shrinks the hollow to zero. The marker
        /// and tip arrays on ScreenTutorial therefore need at least six entries too.
        /// </summary>
        public static readonly float[] radiuses = { 150f, 115f, 115f, 115f, 115f, 0f };

        public int index = 0;

        public void Init()
        {
            AnalyticsEvent.TutorialStart();
            domain.Get<MoveHollow>().SetRadius(0f);

            var gameObjects = domain.Behaviour.gameObjectTips;
            for (var i = 0; i < gameObjects.Length; i++)
            {
                if (gameObjects[i] != null)
                {
                    gameObjects[i].SetActive(false);
                }
            }
        }

        public void Next()
        {
            // Only the first call after the sixth step runs End; later clicks during the closing
            // animation do nothing.
            if (index >= 6)
            {
                if (index++ == 6) End();
                return;
            }

            var screenTutorial = domain.Behaviour;
            var marker = screenTutorial.rectTransformMarkers[index];
            var pos = (Vector2)marker.position;
            // The marker's world position is projected to screen space through the canvas camera
            // and then into ViewArea's local space; that local point is what Move writes to the
            // material.
            var posScreen = RectTransformUtility.WorldToScreenPoint(domain.CanvasRoot.worldCamera, pos);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(domain.ViewArea, posScreen, domain.CanvasRoot.worldCamera, out pos);

            if (screenTutorial.gameObjectTips[index] != null)
            {
                screenTutorial.gameObjectTips[index].SetActive(true);
            }

            if (index - 1 >= 0 && screenTutorial.gameObjectTips[index - 1] != null)
            {
                screenTutorial.gameObjectTips[index - 1].SetActive(false);
            }

            domain.Get<MoveHollow>().Scale(radiuses[index], RADIUS_ANIMATION_DURATION);
            domain.Get<MoveHollow>().Move(pos, MOVE_ANIMATION_DURATION);

            // Step texts run consecutively from stepStartId: if stepStartId were 10, the third
            // step (index 2) would show entry 12.
            screenTutorial.textMainDiscription.SetText(Core.Get<ILocalize>().GetLocalizeText(index + (int)domain.Behaviour.stepStartId));

            index++;
        }

        public void End()
        {
            // Grows the hollow well past the step radiuses of 150 and 115 over half a second; only
            // once that tween completes is the screen hidden.
            domain.Get<MoveHollow>().Scale(800f, 0.5f, OnCompleteEnd);
            domain.Behaviour.textMainDiscription.SetText(string.Empty);
        }

        private void OnCompleteEnd()
        {
            domain.Behaviour.gameObject.SetActive(false);
            AnalyticsEvent.TutorialComplete();
        }
    }
    
}
