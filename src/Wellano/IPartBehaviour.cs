namespace Wellano
{
    /// <summary>
    /// Partの振る舞い. A part has no domain of its own; it uses one found through CoreBehaviour.
    /// </summary>
    public interface IPartBehaviour : IBehaviour
    {
    }
}
