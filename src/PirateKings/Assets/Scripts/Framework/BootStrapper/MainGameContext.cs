/*
 * Builds the game scene's injection bindings and starts the session. MapBindings runs four groups
 * in order: services, scene objects, signals, then mediators. The scene objects come from the view
 * passed to the constructor, so that view must already hold them. Launch hooks the shield-at-max
 * event and asks the client to log in. The answer flows through OnLoggedIn, which stores the
 * response, activates the game and starts the managers that rely on it. Once this context is set
 * on JellyServiceLocator, its bindings are tried before the bootstrapper's.
 */
using PirateKings.Assets.Scripts.Framework.Commands.FriendsConnect;
using PirateKings.Assets.Scripts.Framework.Commands.PremiumStore;
using PirateKings.Assets.Scripts.Framework.Commands.SpecialWheel;
using PirateKings.Assets.Scripts.Framework.Commands.Tournaments;
using PirateKings.Assets.Scripts.Framework.Commands.Tutorial;
using PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Mediators.Popups;
using PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect;
using PirateKings.Assets.Scripts.Framework.Signals.PremiumStore;
using PirateKings.Assets.Scripts.Framework.Signals.SpecialWheel;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework;
using PirateKings.Framework.Commands.Gifting;
using PirateKings.Framework.Commands.Popups;
using PirateKings.Framework.Commands.ShareGame;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Signals.ShareGame;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Framework.Signals.Tutorial;
using PirateKings.Framework.Views;
using PirateKings.FX;
using PirateKings.Game.Events;
using PirateKings.Game.Wheel;
using PirateKings.Input;
using PirateKings.Managers.Gifting;

namespace PirateKings.Assets.Scripts.Framework.BootStrapper
{
    /// <summary>
    /// The game scene's context: binds the services the bootstrapper does not, the scene objects,
    /// each signal to its command and each popup view to its mediator, then logs in on Launch.
    /// </summary>
    public class MainGameContext : BaseMvcsContext
    {
        public MainGameContext(MainGameContextView view) : base(view)
        {
            // Kept so the binding and login steps can reach the scene's objects.
            _view = view;
        }

        /// <summary>
        /// Each group only adds bindings, so order matters only where a step resolves an instance,
        /// as BindServices does with GiftDataManager.
        /// </summary>
        protected override void MapBindings()
        {
            BindServices();
            BindSceneObjects();
            BindSignals();
            BindMediators();
        }

        private void BindServices()
        {
            // ToSingleton makes each binding one shared instance per context, so every injection
            // and every JellyServiceLocator read gets the same object.
            injectionBinder.Bind<CKMClient>().ToSingleton();
            injectionBinder.Bind<ILegacyInputManager>().To<LegacyInputManager>().ToSingleton();
            injectionBinder.Bind<ITournamentsService>().To<TournamentsService>().ToSingleton();
            injectionBinder.Bind<IGiftingEventBus>().To<GiftingEventBus>().ToSingleton();
            // One object serves both: the gifts it fetched are the ones claims look up.
            injectionBinder.Bind<GiftDataManager>().ToSingleton();
            // Resolving here creates the GiftDataManager instance during binding. ToValue then
            // hands that exact object out for IGiftingManager, so both bindings reach one
            // instance.
            injectionBinder.Bind<IGiftingManager>().ToValue(injectionBinder.GetInstance<GiftDataManager>());
            injectionBinder.Bind<IPowerupManager>().To<PowerupManager>().ToSingleton();
            injectionBinder.Bind<FriendsManager>().ToSingleton();
            injectionBinder.Bind<OtherPlayerIslandManager>().ToSingleton();
            injectionBinder.Bind<TraceLogManager>().ToSingleton();
        }

        private void BindSceneObjects()
        {
            // ToValue binds the view's existing scene objects themselves, so consumers get
            // whatever the view holds at binding time.
            injectionBinder.Bind<IPopupManager>().ToValue(_view.PopupManager);
            injectionBinder.Bind<ITopWoodBar>().ToValue(_view.TopWoodBar);
            injectionBinder.Bind<ITournamentsFxManager>().ToValue(_view.TournamentsFxManager);
            injectionBinder.Bind<IPremiumStoreFxManager>().ToValue(_view.PremiumStoreFxManager);
            injectionBinder.Bind<IMainMenuInterface>().ToValue(_view.MainMenuInterface);
            // The object JellyServiceLocator.PowerupFxManager returns once the game context is
            // set.
            injectionBinder.Bind<IPowerupFxManager>().ToValue(_view.PowerupFxManager);
            injectionBinder.Bind<ISpecialWheelTutorialController>().ToValue(_view.SpecialWheelTutorialController);
            injectionBinder.Bind<IButtonRingController>().ToValue(_view.ButtonRingController);
        }

        private void BindSignals()
        {
            // These signals are bound for injection only, each as one shared object, so a dispatch
            // from one place reaches listeners added anywhere else; no command is tied to them
            // here.
            injectionBinder.Bind<ShowLoaderSignal>().ToSingleton();
            injectionBinder.Bind<SkullReachedCounterSignal>().ToSingleton();
            injectionBinder.Bind<TournamentClaimedReturnCrmNavSignal>().ToSingleton();
            injectionBinder.Bind<OutOfSpinsTriggerFunnelSignal>().ToSingleton();

            // Each line makes a dispatch of the signal on the left run the command on the right.
            commandBinder.Bind<StartSpecialWheelTutorialSignal>().To<SpecialWheelTutorialCommand>();
            commandBinder.Bind<ClaimTournamentPrizesSignal>().To<ClaimTournamentPrizesCommand>();
            commandBinder.Bind<ClaimEndTutorialRewardSignal>().To<ClaimEndTutorialRewardCommand>();
            commandBinder.Bind<ShareGameSignal>().To<ShareGameCommand>();
            commandBinder.Bind<OpenFriendsConnectSignal>().To<OpenFriendsConnectCommand>();
            commandBinder.Bind<PurchaseSpecialOfferBundleSignal>().To<PurchaseSpecialOfferBundleCommand>();
            commandBinder.Bind<ShowPremiumStoreSignal>().To<ShowPremiumStoreCommand>();
            commandBinder.Bind<ConsumeTournamentPointsSignal>().To<ConsumeTournamentPointsCommand>();
            commandBinder.Bind<OpenTournamentLeaderboardFromCrmPopupSignal>().To<OpenTournamentLeaderboardFromCrmPopupCommand>();
            commandBinder.Bind<ClaimGiftSignal>().To<ClaimGiftCommand>();
            commandBinder.Bind<OpenGiftingViewSignal>().To<OpenGiftingViewCommand>();
            commandBinder.Bind<SendFourthShieldSignal>().To<SendFourthShieldCommand>();
            commandBinder.Bind<CloseApplicationSignal>().To<CloseApplicationCommand>();
        }

        private void BindMediators()
        {
            // When a view of the left-hand type appears in the scene, the mediation binder
            // attaches the paired mediator to it.
            mediationBinder.Bind<TriggeredPromoPopupView>().To<TriggeredPromoPopupMediator>();
            mediationBinder.Bind<UpsalePopupView>().To<UpsalePopupMediator>();
            mediationBinder.Bind<TournamentPopupView>().To<TournamentPopupMediator>();
            mediationBinder.Bind<TutorialEndPopupView>().To<TutorialEndPopupMediator>();
            mediationBinder.Bind<SendShieldToFriendView>().To<SendShieldToFriendMediator>();
            mediationBinder.Bind<StatisticsPopupView>().To<StatisticsPopupMediator>();
        }

        public override void Launch()
        {
            // A shield won beyond the most may go to a friend.
            IPirateKingsGameplayEventBus gameplayEvents = injectionBinder.GetInstance<IPirateKingsGameplayEventBus>();
            // Removing before adding keeps a single subscription even if Launch runs more than
            // once, so one event never opens the popup twice.
            gameplayEvents.ShieldAtMax -= OnShieldAtMax;
            gameplayEvents.ShieldAtMax += OnShieldAtMax;
            // Everything that needs the login answer runs in OnLoggedIn, called back with the
            // response.
            injectionBinder.GetInstance<CKMClient>().Login(OnLoggedIn);
        }

        private void OnShieldAtMax()
        {
            // The send-shield popup takes no input from this event, hence the empty data.
            _view.PopupManager.ShowPopup(PopupNamesType.SendShield, new EmptyPopupData());
        }

        private void OnLoggedIn(LoginResponse response)
        {
            // Stored first, so code reading LoginResponseContainer during the steps below already
            // sees this login.
            LoginResponseContainer.LoginResponse = response;
            // Set before the game object is activated, so anything that starts with it finds the
            // latest economy in place.
            JellyServiceLocator.WheelSegmentEconomyManager.SetLatestWheelEconomy(response.WheelEconomy);
            _view.Game.SetActive(true);
            // GameManager is told of the login after the game object is active. Next, the
            // tournaments service is initialized through a cast, because Initialize is on the
            // concrete TournamentsService. That cast relies on the binding above mapping the
            // interface to that class, and another implementation would make it throw.
            JellySingletonHolder<GameManager, GameManager>.Instance.OnLoggedIn();
            ((TournamentsService)injectionBinder.GetInstance<ITournamentsService>()).Initialize();
            // The ring reads the login answer as it starts, on the next frame; the tutorial needs it.
            JellyServiceLocator.CoroutineService.WaitFor(
                () => injectionBinder.GetInstance<ISpecialWheelTutorialController>().InitializeTutorial(response), 0f);
            // An attack the player won but did not finish before the connection was lost goes on then too.
            SpinWheelResponse stored = response.StoredAttackOrSteal;
            // Only a stored result whose slot maps to Attack resumes here; a stored steal, or
            // none, is left alone. For example, a stored response with SlotId 3 resumes only if
            // the economy's entry for slot 3 is an attack.
            if (stored != null && response.WheelEconomy.GetEconomyForSlot(stored.SlotId).EconomyType == WheelEconomyType.Attack)
            {
                // Deferred through the coroutine service like the tutorial call, so the attack
                // starts from there rather than inside this method.
                JellyServiceLocator.CoroutineService.WaitFor(() => AttackManager.Instance.BeginAttackSequence(stored, true), 0f);
            }
            // PlayerMetaData and PlayerState are both read without a null check, so the response
            // must carry them.
            Debugger.Log("Logged in: " + response.PlayerMetaData.Name + ", spins " + response.PlayerState.Spins,
                Debugger.LogLevelType.Log);
        }

        /// <summary>
        /// Set once in the constructor; every binding and login step reads scene objects through
        /// it.
        /// </summary>
        private readonly MainGameContextView _view;
    }
}
