/*
 * On entering, logs the Firebase login event and sets a language user property from the device's
 * system language, both through the registered SendEvent.
 */
using UnityEngine;
using Firebase.Analytics;

namespace Wellano.Xeno.Firebase
{
    public class AnalyticsStateRun : UnitState<Analytics>
    {
        public override void Enter()
        {
            domain.Get<SendEvent>().Send(FirebaseAnalytics.EventLogin);
            domain.Get<SendEvent>().SetUserProperty("language", Application.systemLanguage.ToString());
        }

        public override void Exit()
        {

        }
    }
}
