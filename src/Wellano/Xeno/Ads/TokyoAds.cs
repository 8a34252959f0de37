using Wellano.Xeno.Domain;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// Stand-in for the TokyoAds ad network (its SDK does not run here): each show it is asked
    /// for is only logged.
    /// </summary>
    public class TokyoAds : SemiSingletonDomain<TokyoAdsBehaviour>, ITokyoAds
    {
        public void ShowAsync()
        {
            Debug.Log("TokyoAds: show");
        }
    }
}
