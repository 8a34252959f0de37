/*
 * Screenshot domain state and its two states. handler holds the latest capture, and isCapture
 * marks a capture in progress. Boot clears the flag; Run adds both capture use cases on entry and
 * removes them on exit.
 */
namespace Wellano.Xeno.Screenshot
{
    public class Screenshot : SemiSingletonDomain<ScreenshotBehaviour>
    {
        public CaptureHandler handler;
        public bool isCapture;
    }

    public class ScreenshotStateBoot : UnitState<Screenshot>
    {
        public override void Enter()
        {
            domain.isCapture = false;
        }

        public override void Exit()
        {
        }
    }

    public class ScreenshotStateRun : UnitState<Screenshot>
    {
        public override void Enter()
        {
            domain.Add<UCapture, UCapture>();
            domain.Add<UCaptureWithCamera, UCaptureWithCamera>();
        }

        public override void Exit()
        {
            domain.Remove<UCapture>();
            domain.Remove<UCaptureWithCamera>();
        }
    }
}
