/*
 * Shares a message under a given title.
 */
namespace JellyTools.ShareGame
{
    public interface IShareGameManager
    {
        void ShareMessage(string title, string message);
    }
}
