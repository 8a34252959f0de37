/*
 * Encodes a texture as PNG or JPG, writes it under persistentDataPath, then asks an Android Java
 * helper to add the file to the gallery, polling until it reports a result or gives up. FilePath
 * and CurrentSaveState are static and hold the last save's path and outcome, so a second save
 * started before the first ends overwrites both.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Wellano.Xeno.Screenshot
{
    public static class TextureWriter
    {
        public static string FilePath { private set; get; }
        public static SaveState CurrentSaveState { private set; get; }

        private static AndroidJavaClass saveToGallery;
        private static AndroidJavaObject context;

        /// <summary>
        /// saveToGallery and context are set only on Android, so Save must only run there; otherwise
        /// CallStatic is made on null.
        /// </summary>
        static TextureWriter()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                saveToGallery = new AndroidJavaClass("com.soygames.savetogallery.SaveToGallery");
                var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        /// <summary>
        /// Must run as a coroutine, and any imageType other than PNG encodes JPG. Example: fileName
        /// "shot1" with PNG writes persistentDataPath + "/shot1.png", replacing any file of that
        /// name.
        /// </summary>
        public static IEnumerator Save(Texture2D texture, string fileName, ImageType imageType)
        {
            byte[] bytes;
            string suffix;
            if (imageType == ImageType.PNG)
            {
                bytes = texture.EncodeToPNG();
                suffix = ".png";
            }
            else
            {
                bytes = texture.EncodeToJPG();
                suffix = ".jpg";
            }
            var path = Application.persistentDataPath + "/" + fileName + suffix;

            FilePath = path;

            yield return SaveInternal(bytes, path);
        }

        private static IEnumerator SaveInternal(byte[] bytes, string path)
        {
            var count = 0;

            // The state is reset first so an earlier result does not end the loop at once. Any
            // returned state other than NOTSAVED ends the loop. The first call comes right after
            // the write, then one follows every 0.5 s, for up to 30 calls; the 31st pass sets
            // TIMEOUT about 15 s in.
            CurrentSaveState = SaveState.NOTSAVED;

            File.WriteAllBytes(path, bytes);

            while(CurrentSaveState == SaveState.NOTSAVED)
            {
                if(++count > 30)
                {
                    CurrentSaveState = SaveState.TIMEOUT;
                }
                else
                {
                    CurrentSaveState = (SaveState)saveToGallery.CallStatic<int>("addImageToGallery", context, path);
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
