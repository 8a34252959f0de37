using UnityEngine;

namespace Wellano.TenJin
{
    /// <summary>
    /// Stand-in for the TenJin attribution service (its SDK does not run here): each event it is
    /// asked to send is only logged.
    /// </summary>
    public class TenJin : SemiSingletonDomain<TenJinBehaviour>, ITenJin
    {
        public void SendEvent(string eventName)
        {
            Debug.Log("TenJin: event " + eventName);
        }

        public void SendEvent(string eventName, int value)
        {
            Debug.Log("TenJin: event " + eventName + " " + value);
        }
    }
}
