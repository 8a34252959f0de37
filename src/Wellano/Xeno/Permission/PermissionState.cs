/*
 * States a permission can be in, plus the permission kinds, of which there is only Camera.
 */
namespace Wellano.Xeno.Permission
{
    public enum PermissionState
    {
        NotDetermined,
        Restricted,
        Denied,
        Authorized
    }

    public enum PermissionType
    {
        Camera,
    }
}
