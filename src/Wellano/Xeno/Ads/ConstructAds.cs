/*
 * Base for the use cases that each pick and create one ad format.
 */
using Wellano.Xeno.Domain;
using Wellano.Drive;

namespace Wellano.Xeno.Ads
{
    public abstract class ConstructAds : UnitUseCase<Ads>
    {
        public abstract void Construct();
    }
}
