/*
 * Contract for setting up remote config defaults and requesting a fetch that a coroutine can yield
 * on.
 */
using UnityEngine;
using Wellano.Xeno.Firebase;

namespace Wellano.Xeno.Firebase
{
    public abstract class UConstruct : UnitUseCase<RemoteConfig>
    {
        public abstract UConstruct AddDefault(string key, object value);

        public abstract void CompleteSetDefaults();

        public abstract CustomYieldInstruction RequestFetchAsync();
    }
}
