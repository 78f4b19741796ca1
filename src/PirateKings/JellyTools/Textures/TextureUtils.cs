/*
 * A class with no members that implements ITextureUtils.
 */
namespace PirateKings.JellyTools.Textures
{
    public class TextureUtils : ITextureUtils
    {
    }
}
