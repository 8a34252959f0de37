namespace Kitte
{
    /// <summary>
    /// None is 0: no state yet, and as a queued state it means nothing is pending.
    /// </summary>
    public enum GameState
    {
        None = 0,
        Unknown,
        Start,
        Play,
        Pause,
        Hint,
        Clear,
        Failed,
    }
}
