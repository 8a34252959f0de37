namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// A medium-rectangle banner. As with IBanner, Create chooses the position and comes before
    /// Load, Show or Hide.
    /// </summary>
    public interface IRectangle : IUnitUseCase
    {
        void Create(AdBannerPosition position);
        void Destroy();
        void Load();
        void Show();
        void Hide();
    }
}
