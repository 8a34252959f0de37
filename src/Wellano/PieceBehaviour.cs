/*
 * Maps the SemiSingletonBehaviour lifecycle hooks onto Piece hooks and seals them, so subclasses
 * implement AwakePiece, WarmUpPiece, StartPiece and OnDestroyPiece instead. ReadyPiece is reached
 * only through the public Ready method, which this class adds rather than overriding a base hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wellano
{
    /// <summary>
    /// －ユニットであり、常に表示を伴う
    /// 　例）ボタンやスクリーンパーツ、コンテンツ
    /// </summary>
    public abstract class PieceBehaviour<T0, T1> : SemiSingletonBehaviour<T0, T1>, IPieceBehaviour
        where T0 : IPieceBehaviour
        where T1 : class, IPieceDomain, new()
    {
        protected abstract void AwakePiece();
        protected abstract IEnumerator WarmUpPiece();
        protected abstract void StartPiece();
        protected abstract void ReadyPiece();
        protected abstract void OnDestroyPiece();

    #region implementation of SemiSingletonBehaviour<T0, T1>

        protected sealed override void AwakeSemiSingleton()
        {
            this.AwakePiece();
        }
        
        protected sealed override IEnumerator WarmUpSemiSingleton()
        {
            // Yielding the nested enumerator makes the warm-up wait until WarmUpPiece has
            // finished.
            yield return this.WarmUpPiece();
        }

        protected sealed override void StartSemiSingleton()
        {
            this.StartPiece();
        }
        
        public void Ready()
        {
            this.ReadyPiece();
        }
        
        protected sealed override void OnDestroySemiSingleton()
        {
            this.OnDestroyPiece();
        }

    #endregion
    }
}
