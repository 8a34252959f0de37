namespace Kitte
{
    /// <summary>
    /// Members take values by order: Divide is 0, Cut is 1.
    /// </summary>
    public enum GameType
    {
        Divide,     // 目標の数に分割する
        Cut,        // 目標の面積まで切り取る
    }
}
