/*
 * Debug logging wrappers prefix each message with the calling class name, and some tint it through
 * StringColor. Every public method is marked Conditional, so each call to it is removed unless its
 * symbol is defined. Most need DEBUG; ads and Firebase logs need their own symbols.
 */
using System.Diagnostics;
using UnityEngine;

namespace Wellano
{
    public static class Deb
    {
        /// <summary>
        /// With DEBUG undefined, the call and the building of its argument are both dropped, so
        /// side effects in the argument never run.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(object message)
        {
            //[클래스명] 메세지
            UnityEngine.Debug.Log(StringColor.ColorCyan("[" + GetClassName() + "] " + message));
        }

        [Conditional("DEBUG")]
        public static void LogInfo(object message)
        {
            //[클래스명] 메세지
            UnityEngine.Debug.Log("[" + GetClassName() + "] " + message);
        }

        [Conditional("DEBUG")]
        public static void LogWarning(object message)
        {
            //[클래스명] 메세지
            UnityEngine.Debug.LogWarning("[" + GetClassName() + "] " + message);
        }

        [Conditional("DEBUG")]
        public static void LogError(object message)
        {
            //[클래스명] 메세지
            UnityEngine.Debug.LogError("[" + GetClassName() + "] " + message);
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, object message)
        {
        }

        [Conditional("DEBUG")]
        public static void Clear()
        {
        }

        /// <summary>
        /// Frame 0 is this method and frame 1 is the public Deb method, so frame 2 is the caller
        /// whose class is named. It only works when called straight from a public Deb method. An
        /// extra helper between them would name the wrong class.
        /// </summary>
        private static string GetClassName()
        {
            return new System.Diagnostics.StackFrame(2).GetMethod().ReflectedType.Name;
        }
        [Conditional("DEBUG")]
        public static void LogNetworkSend(object message)
        {
            UnityEngine.Debug.Log(StringColor.ColorBlue("[" + GetClassName() + "] " + message));
        }

        [Conditional("DEBUG")]
        public static void LogNetworkReceive(object message)
        {
            UnityEngine.Debug.Log("[" + GetClassName() + "] " + message);
        }

        /// <summary>
        /// Gated by ADS_ENABLE_LOG instead of DEBUG, so ad logs can be turned on apart from general
        /// debug output.
        /// </summary>
        [Conditional("ADS_ENABLE_LOG")]
        public static void LogAds(object message)
        {
            UnityEngine.Debug.Log(StringColor.ColorAds("[" + GetClassName() + "] " + message));
        }

        /// <summary>
        /// Gated by FIREBASE_ENABLE_LOG, independent of DEBUG.
        /// </summary>
        [Conditional("FIREBASE_ENABLE_LOG")]
        public static void LogFirebase(object message)
        {
            UnityEngine.Debug.Log(StringColor.ColorFirebase("[" + GetClassName() + "] " + message));
        }

        [Conditional("DEBUG")]
        public static void LogPermission(object message)
        {
            UnityEngine.Debug.Log(StringColor.ColorPermission("[" + GetClassName() + "] " + message));
        }

        /// <summary>
        /// Draws in the Scene view through Debug.DrawLine, so each line lasts one frame.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DrawArrow(Vector3 startPosition, Vector3 endPosition, Color color = default(Color))
        {
            // The default color, all zeros including alpha, would draw nothing, so it means white.
            if (color.Equals(default(Color))) color = Color.white;
            UnityEngine.Debug.DrawLine(startPosition, endPosition, color);

            // 오른쪽 화살표
            Vector3 direction = (endPosition - startPosition).normalized;
            // Each head is the normalized direction turned 45° either way about the world X axis.
            // It is drawn back from the end point, so heads are one world unit long whatever the
            // line length. If start equals end the direction is zero and the heads shrink to a
            // point.
            Vector3 rightArrow = Quaternion.Euler(45, 0, 0) * direction;
            Vector3 leftArrow = Quaternion.Euler(-45, 0, 0) * direction;
            UnityEngine.Debug.DrawLine(endPosition, endPosition - rightArrow, color);
            UnityEngine.Debug.DrawLine(endPosition, endPosition - leftArrow, color);
        }

    }
}
