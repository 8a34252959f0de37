using System;

namespace Wellano
{
    public static class ActionEx
    {
        /// <summary>
        /// Invokes the action unless it is null.
        /// </summary>
        public static void SafeInvoke(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
