/*
 * Lifecycle of a single ad, from None and Loading through Opened and Looking to Closed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wellano.Xeno.Ads
{
    public enum AdState
    {
        None,
        Loading, // 広告の読み込み中
        Ready, // すぐに再生できる(Loaded扱い)
        Failed,
        Opened, // 表示中
        Looking, // 規定秒数視聴すると遷移可能(RewardVideoのみでの利用を想定)
        Closed, // 閉じることができる
    }
}
