using Wellano;

namespace Kitte
{
    /// <summary>
    /// A skin and its unlock rule: category says what counts and value how much (see
    /// SkinManagement.IsUnlocked). openEventName is sent once when it unlocks and also keys its
    /// markers in PlayerPrefs; useEventName is sent when it is chosen. Either may be empty.
    /// </summary>
    public abstract class Skin : ScriptableGuidObject
    {
        public AchievementCategory category;
        public int value;
        public string openEventName;
        public string useEventName;
    }
}
