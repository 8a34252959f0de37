/*
 * Hosts the tutorial overlay. On wake it registers the MoveHollow and ProceedTutorial use cases,
 * and on start it fills the tip labels with localized text. When ready it shows the first step,
 * and after that each primary mouse button press advances one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Wellano;
using Wellano.Mies;

namespace Kitte.ScreenTutorial
{
    public class ScreenTutorial : ScreenBehaviour<ScreenTutorial, ScreenTutorialDomain>
    {
        public LocalizeTextIdentifier tipsStartId;
        public LocalizeTextIdentifier stepStartId;

        [Header("Presenter")]
        public Image imageHollow;
        public TMPro.TextMeshProUGUI textMainDiscription;
        public RectTransform[] rectTransformMarkers;
        public TMPro.TextMeshProUGUI[] textTips;
        public GameObject[] gameObjectTips;

        protected override void AwakeScreen()
        {
            domain.Add<MoveHollow, MoveHollow>();
            domain.Add<ProceedTutorial, ProceedTutorial>();
        }

        protected override IEnumerator WarmUpScreen()
        {
            yield break;
        }

        protected override void StartScreen()
        {
            for (int i = 0; i < textTips.Length; i++)
            {
                // Tip labels take consecutive localized entries, so label i shows entry
                // tipsStartId + i; with tipsStartId 3, the second label shows entry 4.
                textTips[i].SetText(Core.Get<ILocalize>().GetLocalizeText(i + (int)domain.Behaviour.tipsStartId));
            }
        }

        protected override void ReadyScreen()
        {
            // Init runs before the first Next so the hollow starts at radius zero and all tips are
            // hidden before step one appears.
            domain.Get<ProceedTutorial>().Init();
            domain.Get<ProceedTutorial>().Next();
        }

        protected override void OnDestroyScreen()
        {

        }

        private void Update()
        {
            if (IsNotReady())
            {
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                domain.Get<ProceedTutorial>().Next();
            }
            
        }
    }
}
