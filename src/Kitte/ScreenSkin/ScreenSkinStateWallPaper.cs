/*
 * Mirrors the cut icon state. It shows the wallpaper panel, disables its own tab button and sets
 * the tab sprites the other way round.
 */
using Wellano;

namespace Kitte.ScreenSkin
{
    public class ScreenSkinStateWallPaper : UnitState<ScreenSkinDomain>
    {
        public override void Enter()
        {
            var screen = domain.Behaviour;

            screen.goWallPaper.SetActive(true);
            screen.goCutIcon.SetActive(false);

            screen.buttonWallPaper.enabled = false;
            screen.buttonCutIcon.enabled = true;

            screen.imageWallPaper.sprite = screen.spriteWallPaperOn;
            screen.imageCutIcon.sprite = screen.spriteCutIconOff;
        }

        public override void Exit()
        {
        }
    }
}
