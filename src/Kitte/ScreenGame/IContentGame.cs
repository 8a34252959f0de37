/*
 * Operations the game screen calls on the active game content: request a state, read piece count
 * and size, step hints, undo and reset.
 */
using Wellano;
using UniRx;

namespace Kitte.ScreenGame
{
    public interface IContentGame : ISemiSingletonPass
    {
        void ChangeGameState(GameState gameState);

        ReactiveProperty<int> GetCurrentPieces();

        ReactiveProperty<float> GetCurrentSize();

        bool HasNextHint();
        
        void NextHint();

        void Redo();

        void Reset();
    }
}
