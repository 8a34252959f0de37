using System.Runtime.InteropServices;

namespace Wellano.Xeno.HapticFeedback
{
    public static class HapticFeedback
    {
        [DllImport("__Internal")]
        private static extern void PlayHapticFeedbackForiOS (int index);

        public static void PlayHapticFeedback(HapticFeedbackType type) {
#if UNITY_IOS
            PlayHapticFeedbackForiOS((int)type);
#endif
        }
    }
}
