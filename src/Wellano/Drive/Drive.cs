namespace Wellano.Drive
{
	/// <summary>
	/// Resource loading. Each load gets its own handler, which owns the loader until disposed.
	/// </summary>
	public class Drive :
		SemiSingletonDomain<DriveBehaviour>,
		IDrive,
		ISemiSingletonPass
	{
	}
}
