/*
 * Shows a dialog for an unlocked skin. The caller passes the skin to SetSkin, which fills the
 * subtitle and shows either a wallpaper sprite or an animated cut icon. The Go button asks for a
 * change to the "Skin" composition and then closes. The Close button only closes. Closing asks the
 * dialog manager to close the dialog and then destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using Wellano;
using Wellano.Mies;

namespace Kitte
{
    public class DialogSkinUnlocked : MonoBehaviour
    {
        public Image imageBackground;
        public Image imageCutIcon;
        public Animator animatorCutIcon;
        public TMPro.TextMeshProUGUI textSubTitle;
        public ButtonEx buttonGo;
        public ButtonEx buttonClose;

        private void Awake()
        {
            buttonGo.OnClick.AddListener(() => OnGo());
            buttonClose.OnClick.AddListener(() => OnClose());
        }

        public void SetSkin(Skin skin)
        {
            // Types are compared by exact runtime type, so a subclass of either skin type matches
            // neither branch and only the subtitle changes.
            var type = skin.GetType();
            textSubTitle.SetText("Clear " + Core.GetAO<SkinManagement>().CreateConditionText(skin));

            if(type == typeof(WallPaperSkin))
            {
                // Records in the shared skin manager which kind of skin was shown last; the
                // cut-icon branch clears the flag.
                Core.GetAO<SkinManagement>().isRecentlyWatchedWallPaper = true;
                imageCutIcon.gameObject.SetActive(false);
                imageBackground.sprite = (skin as WallPaperSkin).sprite;
            }
            else if(type == typeof(CutIconSkin))
            {
                Core.GetAO<SkinManagement>().isRecentlyWatchedWallPaper = false;
                imageCutIcon.gameObject.SetActive(true);
                imageBackground.sprite = null;
                animatorCutIcon.runtimeAnimatorController = (skin as CutIconSkin).animatorController;
            }
        }

        private void OnGo()
        {
            var change = Core.Get<IOrchestra>().Get<UConductor>();
            change.RequestChangeComposition("Skin", CoreDef.DEFAULT_FADE_TIME);

            OnClose();
        }

        private void OnClose()
        {
            var manage = Core.Get<IOrchestra>().Get<UManageDialog>();
            manage.CloseDialog();

            Destroy(this.gameObject);
        }
    }
}
