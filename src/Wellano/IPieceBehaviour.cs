namespace Wellano
{
    /// <summary>
    /// Pieceの振る舞い.
    /// </summary>
    public interface IPieceBehaviour : ISemiSingletonBehaviour, IUnitBehaviour
    {
        /// <summary>
        /// 生成が確定でReadyを呼ぶ
        /// </summary>
        void Ready();
    }
}
