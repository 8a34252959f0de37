/*
 * Holds shared state for the stage screen: a wallpaper subscription handle and the stage pack
 * resource handler.
 */
using System;
using Wellano;
using Wellano.Drive;

namespace Kitte.ScreenStage
{
    public class ScreenStageDomain : ScreenDomain<ScreenStage>
    {
        public IDisposable unsubscribeWallPaper;
        public ResourceHandler<KitteStagePack> rHandleStagePack;
    }
}
