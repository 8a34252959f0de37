namespace Wellano.Furin
{
	/// <summary>
	/// Access key of the sound domain.
	/// </summary>
	public interface IFurin : ISemiSingletonPass
	{
	}
}
