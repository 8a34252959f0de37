/*
 * Runs the skin selection screen as a state machine on its domain. Awake requests the boot state,
 * and Start then opens the wallpaper or cut icon tab, whichever SkinManagement records as last
 * viewed. The boot state stores a wallpaper subscription on the domain, and destroying the screen
 * disposes it.
 */
using System.Collections;
using System.Collections.Generic;
using Wellano;
using Wellano.Mies;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Kitte.ScreenSkin
{
    public class ScreenSkin : ScreenBehaviour<ScreenSkin, ScreenSkinDomain>
    {
        public GameObject prefabWallPaperItem;
        public GameObject prefabCutIconItem;
        /// <summary>
        /// These are the on/off sprite pairs for the two tab images. The two tab states swap
        /// between them so the open tab looks selected.
        /// </summary>
        public Sprite spriteWallPaperOn;
        public Sprite spriteWallPaperOff;
        public Sprite spriteCutIconOn;
        public Sprite spriteCutIconOff;

        [Header("Controller")]
        public ButtonEx buttonBack;
        public ButtonEx buttonWallPaper;
        public ButtonEx buttonCutIcon;

        [Header("Presenter")]
        public Image imageBackground;
        public GameObject goWallPaper;
        public GameObject goCutIcon;
        public RectTransform rectTransformHeader;
        public RectTransform rectTransformContentWallPaper;
        public Image imageWallPaper;
        public RectTransform rectTransformContentCutIcon;
        public Image imageCutIcon;

        protected override void AwakeScreen()
        {
            domain.RequestNextState<ScreenSkinStateBoot>();
        }

        protected override IEnumerator WarmUpScreen()
        {
            yield break;
        }

        protected override void StartScreen()
        {
            // The flag is written by the tab buttons in the boot state, so the screen reopens on
            // the tab the user last chose.
            if (Core.GetAO<SkinManagement>().isRecentlyWatchedWallPaper)
            {
                domain.RequestNextState<ScreenSkinStateWallPaper>();
            }
            else
            {
                domain.RequestNextState<ScreenSkinStateCutIcon>();
            }
        }

        protected override void ReadyScreen()
        {
        }

        protected override void OnDestroyScreen()
        {
            // The null check covers teardown before the boot state has subscribed.
            domain.unsubscribeWallPaper?.Dispose();
        }
    }
}
