/*
 * Abstract base for permission backends: Open, plus Check and Request, which both return a
 * PermissionState.
 */
namespace Wellano.Xeno.Permission
{
	public abstract class PermissionDriver 
	{
		public abstract void Open		();
		public abstract PermissionState Check	(PermissionType permissionType);
		public abstract PermissionState Request	(PermissionType permissionType);
	}
}
