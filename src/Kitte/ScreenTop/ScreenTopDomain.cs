/*
 * Domain for the top screen. Its static flag outlives any single screen instance.
 */
using Wellano;

namespace Kitte.ScreenTop
{
    public class ScreenTopDomain : ScreenDomain<ScreenTop>
    {
        public static bool isShowTokyoAds;
    }
}
