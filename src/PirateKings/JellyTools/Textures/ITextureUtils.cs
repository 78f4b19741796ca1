/*
 * Declares ITextureUtils as an interface with no members.
 */
namespace PirateKings.JellyTools.Textures
{
    public interface ITextureUtils
    {
    }
}
