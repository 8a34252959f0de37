/*
 * Shares the wallpaper subscription handle between the boot state and screen teardown.
 */
using System;
using Wellano;

namespace Kitte.ScreenSkin
{
    public class ScreenSkinDomain : ScreenDomain<ScreenSkin>
    {
        public IDisposable unsubscribeWallPaper;
    }
}
