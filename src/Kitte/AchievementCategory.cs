/*
 * Achievement categories, with Default first so it is the enum's zero value, followed by the four
 * counted kinds.
 */
using Wellano;
using UniRx;
using UnityEngine;

namespace Kitte
{
    public enum AchievementCategory
    {
        Default,
        ContinuousLogin,	// 連続ログイン
        ClearStage,			// ステージクリア
        GetStar,			// 累計星獲得
        WatchMovie,			// 動画視聴で
    }
}
