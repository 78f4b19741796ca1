/*
 * Contract for the top wood bar: whether it is open, and showing content with an optional trigger
 * and data.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
    public interface ITopWoodBar
    {
        bool IsOpen { get; }

        void Show(TopWoodBarContentType contentType, string openTrigger = null, object data = null);
    }
}
