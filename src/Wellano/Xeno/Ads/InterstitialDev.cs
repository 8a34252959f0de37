/*
 * No-op interstitial chosen when the media has no implementation. Show sets Closed at once, so
 * WaitClosed ends immediately.
 */
using Wellano.Xeno.Domain;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class InterstitialDev : Interstitial
    {
        public override void Create()
        {
        }

        public override void Destroy()
        {
        }
        
        public override void Load()
        {
            
        }

        public override void Show()
        {
            AdStateCurrent = AdState.Closed;
        }
    }
}
