/*
 * Analytics sink that ignores events and properties. AddParameter still returns itself so chained
 * calls work, and the inherited SendOnce still records keys in PlayerPrefs.
 */
using UnityEngine;

namespace Wellano.Xeno.Firebase
{
    public class SendEventDev : SendEvent
    {
        public override SendEvent AddParameter(string parameterName, string parameterValue)
        {
            return this;
        }

        public override void Send(string eventName)
        {
        }

        public override void SetUserProperty(string key, string value)
        {
        }
    }
}
