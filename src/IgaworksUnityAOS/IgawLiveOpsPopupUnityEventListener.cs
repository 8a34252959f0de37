/*
 * Declares the two popup callbacks a listener implements: a click on the popup and a click on its
 * cancel button.
 */
using IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager;
using UnityEngine;

namespace IgaworksUnityAOS
{
    internal interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}
