/*
 * Permission driver chosen in the editor: Open does nothing, and every check or request returns
 * Authorized at once without prompting.
 */
namespace Wellano.Xeno.Permission
{
    public class EditorPermissionDriver : PermissionDriver
    {
        public override  void Open()
        {
        }

        public override  PermissionState Check(PermissionType permissionType)
        {
            return PermissionState.Authorized;
        }

        public override  PermissionState Request(PermissionType permissionType)
        {
            return PermissionState.Authorized;
        }
    }
}
