/*
 * Builds remote config without a server. AddDefault writes into the domain's defaultDict and
 * CompleteSetDefaults does nothing. RequestFetchAsync runs a coroutine that finishes after 0.1
 * seconds and returns a wait on its completion flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wellano.Xeno.Firebase;

namespace Wellano.Xeno.Firebase
{
    public class UConstructDev : UConstruct
    {
        public bool isCompleteFetch = false;

        public override UConstruct AddDefault(string key, object value)
        {
            // Dictionary.Add throws on a duplicate key, and defaultDict must already exist, which
            // RemoteConfigStateBootDev provides.
            domain.defaultDict.Add(key, value);
            return this;
        }

        public override void CompleteSetDefaults()
        {
        }

        public override CustomYieldInstruction RequestFetchAsync()
        {
            Core.StartCoroutine(() => {
                return WaitFetch();
            });

            // Ends once WaitFetch sets isCompleteFetch after its 0.1 second delay.
            return new WaitUntil(() => isCompleteFetch);
        }

        IEnumerator WaitFetch()
        {
            isCompleteFetch = false;
            yield return new WaitForSeconds (0.1f);
            isCompleteFetch = true;
        }
    }
}
