/*
 * Shared state for the orchestra domain, written by its boot and run states and by its use cases
 * rather than by its own code. It holds the loaded settings, the compositions keyed by asset name,
 * the next, current and previous compositions with their loading phase, and screen measurements
 * for both orientations. The two properties forward to components on the paired behaviour.
 * loadingCompositionState moves from Ready to Accept, Loading and Loaded, then back to Ready.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wellano
{
    public class Orchestra : SemiSingletonDomain<OrchestraBehaviour>, IOrchestra, ISemiSingletonPass
    {
        public TouchBlocker TouchBlocker
        {
            get
            {
                return base.Behaviour.touchBlocker;
            }
        }

        public WaitingFor WaitingFor
        {
            get
            {
                return base.Behaviour.waitingFor;
            }
        }

        public OrchestraSettings orchestraSettings;

        public Dictionary<string, Composition> compositionDict;
        public Composition nextComposition;
        public Composition currentComposition;
        public Composition previousComposition;
        public LoadingCompositionState loadingCompositionState;

        public bool isPortrait;
        public ResolutionCategory resolutionCategory;
        public double screenRatio;
        public PriorityEvent<AdjustScreenEventArgs> priorityEventAdjustScreen;
        public ScreenOrientation previousOrientation;
        public Vector2Int referenceResolutionCurrent;
        public Vector2Int actualResolutionPortrait;
        public Vector2Int actualResolutionLandscape;
        public Vector2Int actualResolutionCurrent;
    }
}
