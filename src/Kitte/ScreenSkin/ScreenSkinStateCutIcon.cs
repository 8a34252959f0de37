/*
 * Shows the cut icon panel and hides the wallpaper panel. It disables the cut icon tab button so
 * the open tab can't be chosen again, and sets each tab image to its on or off sprite.
 */
using Wellano;

namespace Kitte.ScreenSkin
{
    public class ScreenSkinStateCutIcon : UnitState<ScreenSkinDomain>
    {
        public override void Enter()
        {
            var screen = domain.Behaviour;

            screen.goWallPaper.SetActive(false);
            screen.goCutIcon.SetActive(true);

            screen.buttonWallPaper.enabled = true;
            screen.buttonCutIcon.enabled = false;

            screen.imageWallPaper.sprite = screen.spriteWallPaperOff;
            screen.imageCutIcon.sprite = screen.spriteCutIconOn;
        }

        public override void Exit()
        {
        }
    }
}
