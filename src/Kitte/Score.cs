namespace Kitte
{
    /// <summary>
    /// Stored as Score_&lt;index&gt;. The int value of a cleared score is its star count; Lock is a
    /// stage not opened yet.
    /// </summary>
    public enum Score
    {
        Lock = -1,
        NotClear = 0,
        Good,
        Great,
        Perfect = 3,
    }
}
