/*
 * Contract for a banner ad that is created at a position, then loaded, shown, hidden or destroyed.
 */
namespace Wellano.Xeno.Ads
{
    public interface IBanner : IUnitUseCase
    {
        AdState AdStateCurrent { get; }
        void Create(AdBannerPosition position);
        void Destroy();
        void Load();
        void Show();
        void Hide();
    }
}
