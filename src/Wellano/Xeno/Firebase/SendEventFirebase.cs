/*
 * Sends events and user properties through FirebaseAnalytics, collecting the parameters added by
 * AddParameter in parameterList until the next Send.
 */
using UnityEngine;
using System.Collections.Generic;
using Wellano.Xeno.Domain;
using Firebase.Analytics;

namespace Wellano.Xeno.Firebase
{
    public class SendEventFirebase : SendEvent
    {
        public List<Parameter> parameterList = new List<Parameter>();

        public override SendEvent AddParameter(string parameterName, string parameterValue)
        {
            parameterList.Add(new Parameter(parameterName, parameterValue));
            return this;
        }

        public override void Send(string eventName)
        {
            // With no parameters, the name-only LogEvent overload is used.
            if (parameterList.Count > 0)
            {
                FirebaseAnalytics.LogEvent(eventName, parameterList.ToArray());
            }
            else
            {
                FirebaseAnalytics.LogEvent(eventName);
            }
            // Cleared after every send so parameters never carry over into the next event.
            parameterList.Clear();
        }

        public override void SetUserProperty(string key, string value)
        {
            FirebaseAnalytics.SetUserProperty(key, value);
        }
    }
}
