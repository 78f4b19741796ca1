/*
 * Share-game events: two kinds of click, a steal, and three attack outcomes.
 */
namespace PirateKings.Framework.Signals.ShareGame
{
    public enum ShareGameEvent
    {
        MainMenuClick,
        PromoPopupClick,
        Steal,
        AttackShield,
        AttackDamage,
        AttackDestroy
    }
}
