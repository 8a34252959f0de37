using System.Runtime.InteropServices;
using UnityEngine;

namespace Wellano.Xeno.InAppReview
{
    public static class InAppReview
    {
        [DllImport("__Internal")]
        private static extern void InAppReviewRequest_iOS();

        /// <summary>
        /// iOSではUnityFrameworkにSKStoreReviewControllerを内蔵して、OSからのリクエストに対応しています。
        /// AndroidではUnityのプラグイン等を入れる予定はありません。
        /// </summary>
        public static void Request()
        {
#if UNITY_IOS
            InAppReviewRequest_iOS();
#endif
        }
    }
}
