using UnityEngine;

namespace Wellano.AdGeneration
{
    /// <summary>
    /// Stand-in for the AdGeneration ad network (its SDK does not run here): each show or hide it
    /// is asked for is only logged.
    /// </summary>
    public class AdGeneration : SemiSingletonDomain<AdGenerationBehaviour>, IAdGeneration
    {
        public void ShowTop()
        {
            Debug.Log("AdGeneration: show top");
        }

        public void ShowCenter()
        {
            Debug.Log("AdGeneration: show center");
        }

        public void ShowBottom()
        {
            Debug.Log("AdGeneration: show bottom");
        }

        public void Hide()
        {
            Debug.Log("AdGeneration: hide");
        }
    }
}
