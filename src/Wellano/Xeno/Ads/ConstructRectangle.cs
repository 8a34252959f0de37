/*
 * Registers the IRectangle for adMediaRectangle and creates it at the bottom. Only Admob has an
 * implementation, so any other non-None media, IronSource included, gets RectangleDev.
 */
using Wellano.Xeno.Domain;
using Wellano.Drive;

namespace Wellano.Xeno.Ads
{
    public class ConstructRectangle : ConstructAds
    {
        public override void Construct()
        {
            var settings = domain.adsSettings.Value;
            switch (settings.adMediaRectangle)
            {
                case AdMedia.Admob:
                    domain.Add<IRectangle, RectangleAdmob>();
                    break;
            }

            if (settings.adMediaRectangle != AdMedia.None)
            {
                if(!domain.Has<IRectangle>())
                {
                    domain.Add<IRectangle, RectangleDev>();
                }

                domain.Get<IRectangle>().Create(AdBannerPosition.Bottom);
            }
        }
    }
}
