using System.Collections;

namespace Wellano.TenJin
{
    /// <summary>
    /// Started as a startup prefab; the domain does all the (logged) work.
    /// </summary>
    public class TenJinBehaviour : SemiSingletonBehaviour<TenJinBehaviour, TenJin>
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
