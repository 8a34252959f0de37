/*
 * Remote config domain whose defaultDict holds the default values; the Dev states create it and
 * UGetValuesDev reads from it.
 */
using Wellano.Xeno.Domain;
using System.Collections.Generic;
using UnityEngine;

namespace Wellano.Xeno.Firebase
{
    public class RemoteConfig : SemiSingletonDomain<RemoteConfigBehaviour>
    {
        // Domainクラスを継承するドメインで設定する変数はここに実装する.
        // ドメインはBehaviourと明確に分離されています(そうでないとBehaviourの書き換え時にDomainが使えないなど不具合の元になる).
        public Dictionary<string, object> defaultDict;
    }
}
