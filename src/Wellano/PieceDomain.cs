using UnityEngine;

namespace Wellano
{
    /// <summary>
    /// －ユニットであり、常に表示を伴う
    /// 　例）ボタンやスクリーンパーツ、コンテンツ
    /// </summary>
    public abstract class PieceDomain<T1> : SemiSingletonDomain<T1>, IPieceDomain where T1 : IPieceBehaviour
    {
    }
}
