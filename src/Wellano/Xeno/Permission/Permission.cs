namespace Wellano.Xeno.Permission
{
	public static class Permission
	{
		public static PermissionDriver permissionDriver;

		private static void CheckDriver()
		{
			if(permissionDriver == null)
			{
#if UNITY_IOS && !UNITY_EDITOR
				permissionDriver = new iOSPermissionDriver();
#elif UNITY_EDITOR
				permissionDriver = new EditorPermissionDriver();
#endif
			}
		}

        public static void Open()
        {
			CheckDriver();
			permissionDriver.Open();
        }

        public static PermissionState Check(PermissionType permissionType)
        {
			CheckDriver();
			return permissionDriver.Check(permissionType);
        }

        public static PermissionState Request(PermissionType permissionType)
        {
			CheckDriver();
			return permissionDriver.Request(permissionType);
        }
	}
}
