namespace Wellano.Xeno.Domain
{
    /// <summary>
    /// The Xeno files import this namespace; nothing is taken from it.
    /// </summary>
    internal static class XenoDomain
    {
    }
}
