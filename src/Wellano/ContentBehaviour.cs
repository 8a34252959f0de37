/*
 * Passes each PieceBehaviour lifecycle hook on to a matching Content hook. The Piece overrides are
 * sealed, so subclasses implement AwakeContent, WarmUpContent, StartContent, ReadyContent and
 * OnDestroyContent instead. It adds no state of its own.
 */
using System.Collections;

namespace Wellano
{
    public abstract class ContentBehaviour<T0, T1> : PieceBehaviour<T0, T1>
        where T0 : IPieceBehaviour
        where T1 : class, IPieceDomain, new()
    {
        protected abstract void AwakeContent();
        protected abstract IEnumerator WarmUpContent();
        protected abstract void StartContent();
        protected abstract void ReadyContent();
        protected abstract void OnDestroyContent();

    #region implementation of PieceBehaviour<T0, T1>

        protected sealed override void AwakePiece()
        {
            this.AwakeContent();
        }
        
        protected sealed override IEnumerator WarmUpPiece()
        {
            // Yielding the nested enumerator makes the caller wait until WarmUpContent has
            // finished.
            yield return this.WarmUpContent();
        }

        protected sealed override void StartPiece()
        {
            this.StartContent();
        }
        
        protected sealed override void ReadyPiece()
        {
            this.ReadyContent();
        }
        
        protected sealed override void OnDestroyPiece()
        {
            this.OnDestroyContent();
        }

    #endregion
    }
}
