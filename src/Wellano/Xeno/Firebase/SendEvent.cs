/*
 * Base analytics use case: subclasses log events with optional parameters and set user properties,
 * while the shared methods limit how often an event goes out. SendOnce keys PlayerPrefs by a hash
 * of the event name and stores the send time there, so an event already recorded is skipped.
 * SendOncePerPeriod reads that time back and, once enough periods have passed, deletes the key and
 * sends again.
 */
using UnityEngine;
using System;
using System.Globalization;
using Wellano.Xeno.Domain;
using Wellano.Aegis;

namespace Wellano.Xeno.Firebase
{
    public abstract class SendEvent : UnitUseCase<Analytics>
    {
        public abstract SendEvent AddParameter(string parameterName, string parameterValue);

        public abstract void Send(string eventName);

        public virtual void SendOnce(string eventName)
        {
            SendOnce(eventName, DateTime.UtcNow);
        }

        public virtual void SendOnce(string eventName, DateTime dateTime)
        {
            // The same event name always gives the same key, which SendOncePerPeriod shares.
            string hashedEventName = Hash.ComputeMD5(eventName);
            if (PlayerPrefs.HasKey(hashedEventName))
            {
                return;
            }

            // Formatted with the invariant culture, and DateTime.Parse in SendOncePerPeriod reads it
            // with the invariant culture too, so a change of device culture still reads it.
            string dateTimeString = dateTime.ToString(CultureInfo.InvariantCulture);

            // Added just before Send, so the time travels on this event only.
            AddParameter("time", dateTimeString);
            Send(eventName);

            // The time is recorded after sending; this recorded time is what later calls check.
            PlayerPrefs.SetString(hashedEventName, dateTimeString);
            PlayerPrefs.Save();
        }

        public virtual void SendOncePerPeriod(string eventName, PeriodType periodType, int period)
        {
            string hashedEventName = Hash.ComputeMD5(eventName);
            if (PlayerPrefs.HasKey(hashedEventName))
            {
                DateTime currentDateTime = DateTime.UtcNow;
                DateTime postedDateTime = DateTime.Parse(PlayerPrefs.GetString(hashedEventName), CultureInfo.InvariantCulture);

                // For example, with Day and period 7, a record three days old sends nothing, while
                // one seven days old sends. The key is deleted first because SendOnce returns
                // early while it exists.
                if (FirebaseDef.CalcDormantPeriod(currentDateTime, postedDateTime, periodType) >= period)
                {
                    PlayerPrefs.DeleteKey(hashedEventName);
                    SendOnce(eventName, currentDateTime);
                }
            }
            else
            {
                // With no record yet, the event is sent now and the current time is stored.
                SendOnce(eventName, DateTime.UtcNow);
            }
        }

        public abstract void SetUserProperty(string key, string value);
    }
}
