using System.Collections;
using Wellano;

namespace Kitte
{
    /// <summary>
    /// Startup behaviour of the localisation domain. The texts need no loading, so it has no states
    /// and is ready as soon as it starts.
    /// </summary>
    public class Localize : SemiSingletonBehaviour<Localize, LocalizeDomain>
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
