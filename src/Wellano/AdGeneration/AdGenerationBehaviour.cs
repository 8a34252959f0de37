using System.Collections;

namespace Wellano.AdGeneration
{
    /// <summary>
    /// Started as a startup prefab; the domain does all the (logged) work.
    /// </summary>
    public class AdGenerationBehaviour : SemiSingletonBehaviour<AdGenerationBehaviour, AdGeneration>
    {
        protected override void AwakeSemiSingleton()
        {
        }

        protected override IEnumerator WarmUpSemiSingleton()
        {
            yield break;
        }

        protected override void StartSemiSingleton()
        {
        }

        protected override void OnDestroySemiSingleton()
        {
        }
    }
}
