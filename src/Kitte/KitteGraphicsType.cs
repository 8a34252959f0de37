namespace Kitte
{
    /// <summary>
    /// How a stage fills its shapes: one body colour, or a vertical gradient from top to bottom.
    /// </summary>
    public enum KitteGraphicsType
    {
        Color,
        Gradient,
    }
}
