namespace Wellano.Euclid
{
    public enum Side
    {
        Front, // 手前
        Back,  // 後ろ
        On,    // 線上
    }
}
