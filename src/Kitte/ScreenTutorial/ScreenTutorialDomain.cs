using Wellano;

namespace Kitte.ScreenTutorial
{
    /// <summary>
    /// Screen domain for the tutorial overlay; its state lives in the ProceedTutorial use case.
    /// </summary>
    public class ScreenTutorialDomain : ScreenDomain<ScreenTutorial>
    {
    }
}
