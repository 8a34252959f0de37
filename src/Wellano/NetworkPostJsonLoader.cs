using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Wellano
{
    public class NetworkPostJsonLoader<T> : BaseLoader<T> where T : class
    {
        private T asset;
        protected byte[] postData;

        /// <summary>
        /// The body is encoded once as UTF-8, so every Load on this instance sends the same bytes.
        /// </summary>
        public NetworkPostJsonLoader(string requestJson)
        {
            postData = Encoding.UTF8.GetBytes(requestJson);
        }

        protected string method = "POST";
        protected string contentType = "application/json";

        public override IEnumerator Load(string URL)
        {
            UnityWebRequest request = new UnityWebRequest(URL, method);
            request.uploadHandler = new UploadHandlerRaw(postData);
            request.downloadHandler = new DownloadHandlerBuffer();

            request.SetRequestHeader("Content-Type", contentType);

            // The coroutine resumes only after the request has completed.
            yield return request.SendWebRequest();

            // JsonUtility fills only the fields whose names match the JSON keys, so T must be a
            // serializable class. On a network or HTTP error the asset is left as it was.
            if (!request.isNetworkError && !request.isHttpError)
            {
                asset = JsonUtility.FromJson<T>(request.downloadHandler.text);
            }
            request.Dispose();
        }
        public override T GetResource()
        {
            return asset;
        }
        public override void Unload()
        {
            // Only drops the reference. Nothing else is released.
            asset = null;
        }
    }
}
