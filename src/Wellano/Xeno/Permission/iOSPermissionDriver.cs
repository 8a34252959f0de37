/*
 * Permission driver backed by native functions linked into the iOS build through __Internal. Only
 * Camera is handled, and the native int result is cast straight to PermissionState, so the native
 * codes must match the enum's values.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Wellano.Xeno.Permission
{
    public class iOSPermissionDriver : PermissionDriver
    {
        [DllImport("__Internal")]
        private static extern void OpenSettings();

        [DllImport("__Internal")]
        private static extern int CheckPermissionCamera();

        [DllImport("__Internal")]
        private static extern int RequestPermissionCamera();

        public override void Open()
        {
            OpenSettings();
        }

        public override PermissionState Check(PermissionType permissionType)
        {
            switch (permissionType)
            {
                case PermissionType.Camera:
                    return (PermissionState)CheckPermissionCamera();
            }
            // Any permission type other than Camera falls through to Denied without calling native
            // code.
            return PermissionState.Denied;
        }

        public override PermissionState Request(PermissionType permissionType)
        {
            switch (permissionType)
            {
                case PermissionType.Camera:
                    return (PermissionState)RequestPermissionCamera();
            }
            return PermissionState.Denied;
        }
    }
}
