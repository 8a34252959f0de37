using Wellano.Xeno.Domain;
using System.Collections;

namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// Started as a startup prefab; the domain does all the (logged) work.
    /// </summary>
    public class TokyoAdsBehaviour : SemiSingletonBehaviour<TokyoAdsBehaviour, TokyoAds>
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
