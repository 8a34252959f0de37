/*
 * Downloads an image from a URL into a Texture2D inside a coroutine and destroys it on Unload.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Wellano
{
    public class TextureLoader : BaseLoader<Texture2D>
    {
        private Texture2D texture2D;

        public override IEnumerator Load(string URL)
        {
            var www = UnityWebRequestTexture.GetTexture(URL);
            yield return www.SendWebRequest();

            // On a network or HTTP error texture2D keeps its previous value, which is null before
            // any success.
            if (!www.isNetworkError && !www.isHttpError)
            {
                texture2D = ((DownloadHandlerTexture)www.downloadHandler).texture;
            }
            // The request is disposed once the texture reference is taken. The texture itself is
            // freed only in Unload.
            www.Dispose();
        }
        public override Texture2D GetResource()
        {
            return texture2D;
        }
        public override void Unload()
        {
            if(texture2D != null)
            {
                // A downloaded texture is made at run time, so it is destroyed rather than
                // unloaded as an asset.
                Object.Destroy(texture2D);
                // Clearing the field makes GetResource return null.
                texture2D = null;
            }
        }
    }
}
