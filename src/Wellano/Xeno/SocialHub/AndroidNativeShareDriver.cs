using UnityEngine;

namespace Wellano.Xeno.SocialHub
{
    /// <summary>
    /// Stand-in for the Android share sheet (the native side does not run here): each request is
    /// only logged.
    /// </summary>
    public static class AndroidNativeShareDriver
    {
        public static void ShareText(string message, string subject)
        {
            Debug.Log("AndroidNativeShareDriver: share text \"" + message + "\" subject \"" + subject + "\"");
        }

        public static void ShareImage(string imagePath, string message, string subject)
        {
            Debug.Log("AndroidNativeShareDriver: share image " + imagePath + " \"" + message + "\" subject \"" + subject + "\"");
        }
    }
}
