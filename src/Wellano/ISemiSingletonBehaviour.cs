namespace Wellano
{
    /// <summary>
    /// SemiSingletonの振る舞い.
    /// </summary>
    public interface ISemiSingletonBehaviour : IUnitBehaviour
    {
    }
}
