using ShareSheetStandIn;

namespace JellyTools.ShareGame
{
    // Hands the message to the operating system's share sheet.
    public class AndroidShareGameManager : IShareGameManager
    {
        public void ShareMessage(string title, string message)
        {
            ShareSheet.Share(title, message);
        }
    }
}
