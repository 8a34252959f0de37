/*
 * Loaders run Load as a coroutine, read GetResource, then release with Unload.
 */
using System.Collections;

namespace Wellano
{
    public abstract class BaseLoader<T>
    {
        public abstract T GetResource();
        public abstract IEnumerator Load(string URL);
        public abstract void Unload();
    }
}
