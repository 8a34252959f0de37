/*
 * Domain for ads that holds the AdsSettings handler. AdsBehaviour fills it during warm-up, and the
 * ads states and use cases read it.
 */
using Wellano.Xeno.Domain;
using Wellano.Drive;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class Ads : SemiSingletonDomain<AdsBehaviour>, IAds
    {
        // Domainクラスを継承するドメインで設定する変数はここに実装する.
        // ドメインはBehaviourと明確に分離されています(そうでないとBehaviourの書き換え時にDomainが使えないなど不具合の元になる).

        // 設定値
        public ResourceHandler<AdsSettings> adsSettings;
    }
}
