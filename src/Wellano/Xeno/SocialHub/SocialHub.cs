/*
 * Static entry point that passes text or image sharing straight to AndroidNativeShareDriver with
 * the same arguments; subject is optional.
 */
using UnityEngine;

namespace Wellano.Xeno.SocialHub
{
    public static class SocialHub
    {
        public static void ShareText(string message, string subject = "")
        {
            AndroidNativeShareDriver.ShareText(message, subject);
        }

        public static void ShareImage(string imagePath, string message, string subject = "")
        {
            AndroidNativeShareDriver.ShareImage(imagePath, message, subject);
        }
    }
}
