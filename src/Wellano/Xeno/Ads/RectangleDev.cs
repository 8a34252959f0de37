using Wellano.Xeno.Domain;

namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// No-op rectangle used when the chosen media has no rectangle implementation.
    /// </summary>
    public class RectangleDev : BannerDev, IRectangle
    {
    }
}
