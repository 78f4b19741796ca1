/*
 * Outcomes of the special-wheel tutorial decision: not needed, or the moment that starts it.
 */
namespace PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel
{
    public enum SpecialWheelTutorialInitalizationType
    {
        NoNeedToPlay,
        PlayOnEnterGame,
        PlayAfterStoredAttackOrSteal,
        PlayAfterIslandFinish
    }
}
