namespace Wellano
{
    /// <summary>
    /// Screenの振る舞い.
    /// </summary>
    public interface IScreenBehaviour : IPieceBehaviour
    {
    }
}
