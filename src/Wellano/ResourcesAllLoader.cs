/*
 * Loads every asset of type T found under a Resources path in one synchronous call and returns
 * them as TArray.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Wellano
{
    public class ResourcesAllLoader<TArray, T> : BaseLoader<TArray> where TArray : IEnumerable where T : UnityEngine.Object
    {
        private TArray asset;
        public override IEnumerator Load(string URL)
        {
            UnityEngine.Object[] rawAssets = Resources.LoadAll(URL, typeof(T));

            // TArray must be T[] or a type T[] converts to, such as IEnumerable<T>, or the cast
            // throws. A path with no matches gives an empty array.
            asset = (TArray)(object)System.Array.ConvertAll(rawAssets, input => (T)input);
            // Loading is already done, so the coroutine ends on its first step.
            yield break;
        }
        public override TArray GetResource()
        {
            return asset;
        }
        public override void Unload()
        {
        }
    }
}
