/*
 * Image formats for saving screenshots, and the outcomes of a save attempt.
 */
namespace Wellano.Xeno.Screenshot
{
    public enum ImageType
    {
        PNG,
        JPG,
    }

    public enum SaveState
    {
        NOTSAVED,
        SAVED,
        DENIED,
        TIMEOUT
    }
}
