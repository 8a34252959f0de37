/*
 * Analytics domain with no fields of its own; its states register a SendEvent and log a login
 * event.
 */
using Firebase;
using Firebase.Analytics;
using UnityEngine;
using Wellano.Xeno.Domain;

namespace Wellano.Xeno.Firebase
{
    public class Analytics : SemiSingletonDomain<AnalyticsBehaviour>, IAnalytics
    {
        // Domainクラスを継承するドメインで設定する変数はここに実装する.
        // ドメインはBehaviourと明確に分離されています(そうでないとBehaviourの書き換え時にDomainが使えないなど不具合の元になる).
    }
}
