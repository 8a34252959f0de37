namespace Wellano
{
    /// <summary>
    /// Pieceのドメイン.
    /// </summary>
    public interface IPieceDomain : ISemiSingletonDomain
    {
    }
}
