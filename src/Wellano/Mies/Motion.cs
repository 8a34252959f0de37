/*
 * Motion kinds, with None as the default zero value.
 */
namespace Wellano.Mies
{
    public enum Motion
    {
        None,
        Puru,
    }
}
