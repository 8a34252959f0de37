/*
 * Wires the skin screen once. It hooks up the buttons, builds both item grids, subscribes the
 * background to wallpaper changes and registers the header for view-area adjustment. Each tab
 * button records its choice in SkinManagement and requests that tab's state. The back button
 * requests a switch to the composition named "Top".
 */
using Wellano;
using UnityEngine;

namespace Kitte.ScreenSkin
{
    public class ScreenSkinStateBoot : UnitState<ScreenSkinDomain>
    {
        public override void Enter()
        {
        }

        /// <summary>
        /// Setup runs in Exit rather than Enter, so it happens when the boot state is left for the
        /// tab state that StartScreen requests.
        /// </summary>
        public override void Exit()
        {
            var screen = domain.Behaviour;

            screen.buttonBack.OnClick.AddListener(() =>
            {
                GoBack();
            });
            screen.buttonWallPaper.OnClick.AddListener(() =>
            {
                OnSelectWallPaper();
            });
            screen.buttonCutIcon.OnClick.AddListener(() =>
            {
                OnSelectCutIcon();
            });

            CreateWallPaperList();
            CreateCutIconList();

            // The handle is kept on the domain so that ScreenSkin.OnDestroyScreen can dispose it.
            // Otherwise the callback would keep writing to a destroyed image.
            domain.unsubscribeWallPaper
                = Core.GetAO<SkinManagement>().SubscribeWallPaper(ChangeWallPaper);

            domain.Get<AdjustViewArea>().AddTarget(screen.rectTransformHeader, ScreenInteriorLayout.Header, ScreenAdjustmentCategory.Height);
        }

        /// <summary>
        /// Lays the wallpaper items out two per row. The positions are offsets added to the
        /// prefab's own anchored position, with an 18-unit gap. The content height is then set to
        /// fit the rows. For example, five skins with a 100×150 prefab give rows at i = 0, 2 and 4.
        /// The last row holds one item, x offsets are 0 and 118, and the height is 3 × 168 + 20 =
        /// 524. An empty array leaves the height at 20.
        /// </summary>
        private void CreateWallPaperList()
        {
            var screen = domain.Behaviour;
            var parent = screen.rectTransformContentWallPaper;
            var prefab = screen.prefabWallPaperItem;
            var size = prefab.GetComponent<RectTransform>().sizeDelta;

            var skins = Core.GetAO<SkinManagement>().rHandlerSkinPack.Value.wallPaperSkins;
            var columnNum = 2;
            var offsetY = 0f;
            for (int i = 0; i < skins.Length; i += columnNum)
            {
                var offsetX = 0f;
                for (int j = 0; j < columnNum; j++)
                {
                    // This guard stops the final row when the skin count is odd.
                    if (i + j >= skins.Length)
                    {
                        break;
                    }

                    var gameObject = Object.Instantiate(prefab, parent);
                    gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(offsetX, offsetY);
                    var item = gameObject.GetComponent<WallPaperItem>();
                    item.Setup(skins[i + j]);
                    // The instance is activated explicitly, which allows the prefab itself to stay
                    // inactive.
                    gameObject.SetActive(true);

                    offsetX += size.x + 18;
                }

                offsetY -= size.y + 18;
            }

            parent.sizeDelta = new UnityEngine.Vector2(parent.sizeDelta.x, -offsetY + 20);
        }

        /// <summary>
        /// This uses the same two-column grid as CreateWallPaperList, filled with cut icon skins
        /// and CutIconItem components.
        /// </summary>
        private void CreateCutIconList()
        {
            var screen = domain.Behaviour;
            var parent = screen.rectTransformContentCutIcon;
            var prefab = screen.prefabCutIconItem;
            var size = prefab.GetComponent<RectTransform>().sizeDelta;

            var skins = Core.GetAO<SkinManagement>().rHandlerSkinPack.Value.cutIconSkins;
            var columnNum = 2;
            var offsetY = 0f;
            for (int i = 0; i < skins.Length; i += columnNum)
            {
                var offsetX = 0f;
                for (int j = 0; j < columnNum; j++)
                {
                    if (i + j >= skins.Length)
                    {
                        break;
                    }

                    var gameObject = Object.Instantiate(prefab, parent);
                    gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(offsetX, offsetY);
                    var item = gameObject.GetComponent<CutIconItem>();
                    item.Setup(skins[i + j]);
                    gameObject.SetActive(true);

                    offsetX += size.x + 18;
                }

                offsetY -= size.y + 18;
            }

            parent.sizeDelta = new UnityEngine.Vector2(parent.sizeDelta.x, -offsetY + 20);
        }

        /// <summary>
        /// Called through the SkinManagement subscription each time a wallpaper is set, so the
        /// screen background follows the selection.
        /// </summary>
        private void ChangeWallPaper(WallPaperSkin skin)
        {
            var screen = domain.Behaviour;
            screen.imageBackground.sprite = skin.sprite;
        }

        private void OnSelectWallPaper()
        {
            Core.GetAO<SkinManagement>().isRecentlyWatchedWallPaper = true;

            domain.RequestNextState<ScreenSkinStateWallPaper>();
        }

        private void OnSelectCutIcon()
        {
            // Clearing the flag makes the next StartScreen open the cut icon tab.
            Core.GetAO<SkinManagement>().isRecentlyWatchedWallPaper = false;

            domain.RequestNextState<ScreenSkinStateCutIcon>();
        }

        private void GoBack()
        {
            var orchestra = Core.Get<IOrchestra>();
            orchestra.Get<UConductor>().RequestChangeComposition("Top", CoreDef.DEFAULT_FADE_TIME);
        }
    }
}
