namespace Wellano
{
    /// <summary>
    /// Wraps a log text in a rich-text colour tag, as the Unity console shows it.
    /// </summary>
    public static class StringColor
    {
        public static string ColorCyan(string text)
        {
            return Color("cyan", text);
        }

        public static string ColorBlue(string text)
        {
            return Color("blue", text);
        }

        public static string ColorAds(string text)
        {
            return Color("orange", text);
        }

        public static string ColorFirebase(string text)
        {
            return Color("yellow", text);
        }

        public static string ColorPermission(string text)
        {
            return Color("lime", text);
        }

        private static string Color(string color, string text)
        {
            return "<color=" + color + ">" + text + "</color>";
        }
    }
}
