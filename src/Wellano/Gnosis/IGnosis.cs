namespace Wellano.Gnosis
{
	/// <summary>
	/// Access key of the gesture domain.
	/// </summary>
	public interface IGnosis : ISemiSingletonPass
	{
	}
}
