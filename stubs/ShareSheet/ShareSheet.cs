// Stand-in for the operating system's share sheet: records the last title and text handed to it.
namespace ShareSheetStandIn
{
    public static class ShareSheet
    {
        public static string LastTitle { get; private set; }
        public static string LastText { get; private set; }

        public static void Reset()
        {
            LastTitle = LastText = null;
        }

        public static void Share(string title, string text)
        {
            LastTitle = title;
            LastText = text;
        }
    }
}
