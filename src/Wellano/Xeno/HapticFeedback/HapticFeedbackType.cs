/*
 * Kinds of haptic feedback: three outcome notifications, three impact strengths and a selection.
 */
namespace Wellano.Xeno.HapticFeedback
{
    public enum HapticFeedbackType
    {
        Warning,
        Error,
        Success,
        Light,
        Medium,
        Heavy,
        Selection,
    }
}
