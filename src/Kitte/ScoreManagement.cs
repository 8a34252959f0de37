/*
 * Holds the current score and a reactive game state; Reset replaces the state with a new one at
 * None, and Exit disposes whichever one exists.
 */
using Wellano;
using UniRx;

namespace Kitte
{
    public class ScoreManagement : IAddOn
    {
        public Score score;
        public ReactiveProperty<GameState> gameState;

        public void Enter()
        {

        }

        public void Exit()
        {
            gameState?.Dispose();
        }

        public void Reset()
        {
            gameState = new ReactiveProperty<GameState>(GameState.None);
        }
    }
}
