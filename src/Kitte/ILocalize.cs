using Wellano;

namespace Kitte
{
    public interface ILocalize : ISemiSingletonPass
    {
        bool IsJapanese { get; }

        string GetLocalizeText(int index);

        /// <summary>
        /// Same lookup keyed by LocalizeTextIdentifier instead of a raw index.
        /// </summary>
        string GetLocalizeText(LocalizeTextIdentifier id);
    }
}
