/*
 * Flashlight domain holding cachedFlashlightState, the saved switch state, which the boot state
 * sets to false.
 */
using UnityEngine;
using Wellano.Drive;
using Wellano.Aegis;

namespace Wellano.Xeno.Flashlight
{
    public class Flashlight : SemiSingletonDomain<FlashlightBehaviour>
    {
        // Domainクラスを継承するドメインで設定する変数はここに実装する.
        // ドメインはBehaviourと明確に分離されています(そうでないとBehaviourの書き換え時にDomainが使えないなど不具合の元になる).

        // 設定スイッチ状態を保存する
        public bool cachedFlashlightState;
    }
}
