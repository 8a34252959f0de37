/*
 * Shared level-screen state: the wallpaper subscription and the stage-pack handle that LevelItem
 * parts read.
 */
using System;
using Wellano;
using Wellano.Drive;

namespace Kitte.ScreenLevel {

    public class ScreenLevelDomain : ScreenDomain<ScreenLevel> {

        public IDisposable unsubscribeWallPaper;

        public ResourceHandler<KitteStagePack> rHandleStagePack;

        public int selectedLevel;
    }
}
