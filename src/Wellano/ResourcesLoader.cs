/*
 * Loads one asset of type T from Resources asynchronously and holds it until Unload releases it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Wellano
{
    public class ResourcesLoader<T> : BaseLoader<T> where T : UnityEngine.Object
    {
        private T asset;

        public override IEnumerator Load(string URL)
        {
            ResourceRequest request = Resources.LoadAsync(URL, typeof(T));

            // The coroutine resumes once loading completes. If nothing matches the path or type,
            // asset ends up null.
            yield return request;

                asset = (T)request.asset;
        }
        public override T GetResource()
        {
            return asset;
        }
        public override void Unload()
        {
            if(asset != null)
            {
                Resources.UnloadAsset(asset);
                // Clearing the field makes GetResource return null after unloading.
                asset = null;
            }
        }
    }
}
