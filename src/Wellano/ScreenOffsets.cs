/*
 * Serializable set of view-area offsets for all-screen displays, one for each platform and
 * orientation. A selector returns the entry that matches a resolution category and orientation.
 */
using System;
using UnityEngine;

namespace Wellano
{
    [Serializable]
    public struct ScreenOffsets
    {
        public ViewAreaOffset GetViewAreaOffset(ResolutionCategory category, bool isPortrait)
        {
            switch (category)
            {
                case ResolutionCategory.AllScreenDisplay_iOS:
                    // Within each platform case, isPortrait picks between the two orientation
                    // fields, so both must be filled for rotation to work.
                    if (isPortrait)
                    {
                        return iOSAllScreenDisplayPortrait;
                    }
                    else
                    {
                        return iOSAllScreenDisplayLandscape;
                    }
                case ResolutionCategory.AllScreenDisplay_Android:
                    if (isPortrait)
                    {
                        return androidAllScreenDisplayPortrait;
                    }
                    else
                    {
                        return androidAllScreenDisplayLandscape;
                    }

                // Every other category, including Normal, gets an offset of zero on all four
                // sides, so no field needs to be set for ordinary screens.
                default:
                    return new ViewAreaOffset(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Values are set in the inspector. OrchestraSettings keeps one instance of this struct as
        /// its default.
        /// </summary>
        [Header("iOS All Screen Display")]
        public ViewAreaOffset iOSAllScreenDisplayPortrait;
        public ViewAreaOffset iOSAllScreenDisplayLandscape;

        [Header("Android All Screen Display")]
        public ViewAreaOffset androidAllScreenDisplayPortrait;
        public ViewAreaOffset androidAllScreenDisplayLandscape;
    }
}
