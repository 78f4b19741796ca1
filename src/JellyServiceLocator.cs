/*
 * Lets static code reach services bound in the injection contexts without being injected itself.
 * Every property except AudioManager resolves through Get on each read, so nothing is cached here.
 * AudioManager comes from its singleton holder instead. SetBootstrapperContext must run before any
 * lookup, because Get reaches the bootstrapper context without a null check. SetGameContext widens
 * what resolves once the game scene's context exists.
 */
using PirateKings.Assets.Scripts.Framework.BootStrapper;
using PirateKings.Assets.Scripts.Game.Wheel;
using PirateKings.Framework;
using PirateKings.Framework.Services;
using PirateKings.Game.AutoSpin;
using PirateKings.Game.Events;
using PirateKings.Game.FastSpin;
using PirateKings.Game.MyPirateAvatar.Inventory;
using PirateKings.Game.Wheel;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Input;
using PirateKings.Managers;
using PirateKings.Managers.Analytics;
using strange.extensions.injector.impl;

/// <summary>
/// Static access to the services bound in the contexts: the game context first, then the
/// bootstrapper context.
/// </summary>
public static class JellyServiceLocator
{
    private static BaseMvcsContext _bootstrapperContext;
    private static BaseMvcsContext _gameContext;

    public static IPirateKingsGameplayEventBus GameplayEventBus { get { return Get<IPirateKingsGameplayEventBus>(); } }
    public static IPirateKingsAnimationsEventBus AnimationsEventBus { get { return Get<IPirateKingsAnimationsEventBus>(); } }
    public static IMainMenuInterface MainMenuInterface { get { return Get<IMainMenuInterface>(); } }
    public static IPowerupManager PowerupManager { get { return Get<IPowerupManager>(); } }
    public static IPowerupFxManager PowerupFxManager { get { return Get<IPowerupFxManager>(); } }
    public static CKMClient CkmClient { get { return Get<CKMClient>(); } }
    public static AudioManager AudioManager { get { return JellySingletonHolder<AudioManager, AudioManager>.Instance; } }
    public static AndroidInputManager AndroidInput { get { return Get<AndroidInputManager>(); } }
    public static IAutoSpinController AutoSpinController { get { return Get<IAutoSpinController>(); } }
    public static IFastSpinController FastSpinController { get { return Get<IFastSpinController>(); } }
    public static ILegacyInputManager InputManager { get { return Get<ILegacyInputManager>(); } }
    public static IButtonRingController ButtonRingController { get { return Get<IButtonRingController>(); } }
    public static TraceLogManager TraceLogManager { get { return Get<TraceLogManager>(); } }
    public static WheelSegmentEconomyManager WheelSegmentEconomyManager { get { return Get<WheelSegmentEconomyManager>(); } }
    public static UserTrackingManager UserTrackingManager { get { return Get<UserTrackingManager>(); } }
    public static ICoroutineService CoroutineService { get { return Get<ICoroutineService>(); } }
    public static ITopWoodBar TopWoodBar { get { return Get<ITopWoodBar>(); } }
    public static IPirateAvatarsInventory PirateAvatarsInventory { get { return Get<IPirateAvatarsInventory>(); } }
    public static OtherPlayerIslandManager OtherPlayerIslandManager { get { return Get<OtherPlayerIslandManager>(); } }
    public static FriendsManager FriendsManager { get { return Get<FriendsManager>(); } }
    public static PirateKingsFacebook PirateKingsFacebook { get { return Get<PirateKingsFacebook>(); } }

    /// <summary>
    /// Signals resolve like any other binding; one bound with ToSingleton comes back as the same
    /// object on each call.
    /// </summary>
    public static T GetSignal<T>()
    {
        return Get<T>();
    }

    public static void SetBootstrapperContext(BootstrapperContext context)
    {
        _bootstrapperContext = context;
    }

    public static void SetGameContext(BaseMvcsContext context)
    {
        _gameContext = context;
    }

    /// <summary>
    /// For example, before SetGameContext runs, reading CkmClient skips the game context entirely
    /// and returns whatever the bootstrapper context resolves.
    /// </summary>
    private static T Get<T>()
    {
        if (_gameContext != null)
        {
            try
            {
                // Only InjectionException is caught; any other exception from the game context
                // propagates to the caller.
                return _gameContext.GetInstance<T>();
            }
            catch (InjectionException)
            {
                // Not bound in the game context: the bootstrapper's own bindings are tried next.
            }
        }

        // Nothing catches here, so a type bound in neither context fails at this call.
        return _bootstrapperContext.GetInstance<T>();
    }
}
