/*
 * Builds the root StrangeIoC context of the game. Scene-supplied objects come in through the
 * constructor, and MapBindings, which runs when the context starts, registers the error reporter
 * and then the shared services. Most bindings are cross-context singletons, so contexts created
 * later can inject the same instances. A few objects are created here by hand and bound with
 * ToValue, either because they need constructor arguments or because they are set up straight
 * away. Launch dispatches ContextEvent.START, and the context view waits for that event before it
 * loads the next scene.
 */
using JellyTools.Facebook;
using JellyTools.FacebookConnector.Utils;
using JellyTools.ShareGame;
using PirateKings.AnalyticsSenders;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Game.Wheel;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Framework;
using PirateKings.Framework.Services;
using PirateKings.Game.AutoSpin;
using PirateKings.Game.Events;
using PirateKings.Game.FastSpin;
using PirateKings.Game.MyPirateAvatar.Controllers;
using PirateKings.Game.MyPirateAvatar.Inventory;
using PirateKings.Game.MyPirateAvatar.Response;
using PirateKings.JellyTools.Textures;
using PirateKings.Managers;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.Caching;
using PirateKings.Managers.Language;
using strange.extensions.context.api;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.BootStrapper
{
    public class BootstrapperContext : BaseMvcsContext
    {
        /// <summary>
        /// The four extra arguments are serialized references from the context view. They are
        /// stored in fields and only used later, when MapBindings binds them or hands them to
        /// services.
        /// </summary>
        public BootstrapperContext(MonoBehaviour view, AppsFlyerTrackerCallbacks appsFlyer,
            IAvatarMaterialContainer avatarMaterialContainer, IJellyFacebookSettings facebookSettings,
            Texture2D defaultFacebookProfileTexture) : base(view)
        {
            _appsFlyerCallbacks = appsFlyer;
            _avatarMaterialContainer = avatarMaterialContainer;
            _facebokSettings = facebookSettings;
            _defaultFacebookProfile = defaultFacebookProfileTexture;
        }

        /// <summary>
        /// ErrorReportingManager is registered before every other service, even though the method
        /// that binds it is called editor-only.
        /// </summary>
        protected override void MapBindings()
        {
            BindEditorOnlyServices();
            BindServices();
        }

        /// <summary>
        /// The instance is created directly and bound with ToValue, so every injection of
        /// IClientSideNotifications gets this one object. The interface is also added to the
        /// context's disposables list. Unlike most bindings here, it is not marked CrossContext.
        /// </summary>
        private void BindPushNotificationsService()
        {
            ClientSideNotifications clientSideNotification = new ClientSideNotifications();
            injectionBinder.Bind<IClientSideNotifications>().ToValue(clientSideNotification).ToSingleton();
            this.AddToDisposablesList<IClientSideNotifications>();
        }

        /// <summary>
        /// Binds the game-wide services. The analytics senders, AppsFlyer objects, avatar materials
        /// and the helper groups are bound first, then the spin controllers, event buses and
        /// managers.
        /// </summary>
        private void BindServices()
        {
            injectionBinder.RegisterCrossContextSingleton<ICoroutineService, CoroutineService>();
            injectionBinder.RegisterCrossContextSingleton<ILanguageManager, LanguageManager>();
            BindAnalyticsSenders();
            injectionBinder.RegisterCrossContextSingleton(_facebokSettings);

            // AppsFlyerService needs the callbacks object in its constructor, so it is built here
            // rather than left to the injector. The same callbacks instance is then also bound
            // under its own concrete type.
            AppsFlyerService appsFlyerService = new AppsFlyerService(_appsFlyerCallbacks);
            injectionBinder.Bind<IAppsFlyerService>().ToValue(appsFlyerService).ToSingleton().CrossContext();
            injectionBinder.RegisterCrossContextSingleton<AppsFlyerTrackerCallbacks>(_appsFlyerCallbacks);

            injectionBinder.RegisterCrossContextSingleton(_avatarMaterialContainer);
            BindMyPirateAvatarServices();
            BindFileCacheManager();
            BindFacebookManager();
            BindIncentiveManager();
            BindAndroidInputManager();
            BindShareGameService();
            BindPushNotificationsService();

            injectionBinder.RegisterCrossContextSingleton<IAutoSpinController, AutoSpinController>();

            injectionBinder.RegisterCrossContextSingleton<IFastSpinController, FastSpinController>();

            injectionBinder.RegisterCrossContextSingleton<ITextureUtils, TextureUtils>();

            injectionBinder.RegisterCrossContextSingleton<IPirateKingsGameplayEventBus, PirateKingsGameplayEventBus>();

            injectionBinder.RegisterCrossContextSingleton<IPirateKingsStrangeEventBus, PirateKingsesStrangeEventBus>();

            injectionBinder.RegisterCrossContextSingleton<IFriendsConnectorEventBus, FriendsConnectorEventBus>();

            injectionBinder
                .RegisterCrossContextSingleton<IPirateKingsAnimationsEventBus, PirateKingsAnimationsEventBus>();

            injectionBinder
                .RegisterCrossContextSingleton<ICkmClientPirateAvatarResponseHandler,
                    CkmClientPirateAvatarResponseHandler>();

            injectionBinder.RegisterCrossContextSingleton<PreloginManager>();

            injectionBinder.RegisterCrossContextSingleton<LeaderboardDataManager>();

            injectionBinder.RegisterCrossContextSingleton<ResourceManager>();

            injectionBinder.RegisterCrossContextSingleton<AndroidManager>();

            injectionBinder.RegisterCrossContextSingleton<UserTrackingManager>();

            injectionBinder
                .RegisterCrossContextSingleton<ISpecialOfferBundleDataManager, SpecialOfferBundleDataManager>();

            // This binding has no CrossContext call, so in StrangeIoC it is visible only from this
            // context's binder, not from child contexts.
            injectionBinder.Bind<WheelSegmentEconomyManager>().ToValue(new WheelSegmentEconomyManager()).ToSingleton();
        }

        /// <summary>
        /// Both senders are bound to the same interface, and the AnalyticsSenderType name is what
        /// tells them apart. Injection points have to ask for a sender by that name.
        /// </summary>
        private void BindAnalyticsSenders()
        {
            injectionBinder.Bind<IAnalyticsSender>().To<JdpAnalyticsSender>()
                .CrossContext().ToSingleton().ToName(AnalyticsSenderType.Jdp);
            
            injectionBinder.Bind<IAnalyticsSender>().To<SQSAnalyticsSender>()
                .CrossContext().ToSingleton().ToName(AnalyticsSenderType.Sqs);
        }

        /// <summary>
        /// There is no ToSingleton here, so StrangeIoC creates a new MobileFileCacheManager for
        /// each injection of IFileCacheManager.
        /// </summary>
        private void BindFileCacheManager()
        {
            injectionBinder.Bind<IFileCacheManager>().To<MobileFileCacheManager>().CrossContext();
        }

        private void BindMyPirateAvatarServices()
        {
            injectionBinder.RegisterCrossContextSingleton<IPirateAvatarIconAndFlagDisplayHelper,
                PirateAvatarIconAndFlagDisplayHelper>();
            injectionBinder.RegisterCrossContextSingleton<IMyPirateAvatarController, MyPirateAvatarController>();
            injectionBinder.RegisterCrossContextSingleton<IPirateAvatarsInventory, PirateAvatarsInventory>();
        }

        private void BindFacebookManager()
        {
            injectionBinder.RegisterCrossContextSingleton<IFacebookManager, JellyFacebookManager>();
            injectionBinder.RegisterCrossContextSingleton<PirateKingsFacebook>();
            // PirateKingsFacebook is resolved right after it is registered, so it gets the default
            // profile texture during bootstrap, before any other code asks for it.
            PirateKingsFacebook pirateKingsFacebook = injectionBinder.GetInstance<PirateKingsFacebook>();
            pirateKingsFacebook.SetFacebookDefaultProfileTexture(_defaultFacebookProfile);
        }

        private void BindIncentiveManager()
        {
            injectionBinder.RegisterCrossContextSingleton<PirateKings.Managers.IncentiveManager.IIncentiveManager, IncentiveManager>();
        }

        /// <summary>
        /// The manager is created by hand and bound as a cross-context value, so every context
        /// shares this instance. Its type is also added to the disposables list.
        /// </summary>
        private void BindAndroidInputManager()
        {
            AndroidInputManager androidInputManager = new AndroidInputManager();
            this.AddToDisposablesList<AndroidInputManager>();
            injectionBinder.Bind<AndroidInputManager>().ToValue(androidInputManager).ToSingleton().CrossContext();
        }

        private void BindEditorOnlyServices()
        {
            injectionBinder.RegisterCrossContextSingleton<ErrorReportingManager>();
        }

        private void BindShareGameService()
        {
            injectionBinder.RegisterCrossContextSingleton<IShareGameManager, AndroidShareGameManager>();
        }

        /// <summary>
        /// BootstrapperContextView adds a listener for ContextEvent.START before it calls Launch.
        /// That listener is what loads the preloader scene.
        /// </summary>
        public override void Launch()
        {
            EventDispatcher.Dispatch(ContextEvent.START);
        }

        /// <summary>
        /// These fields are set only by the constructor and are read during MapBindings.
        /// </summary>
        private AppsFlyerTrackerCallbacks _appsFlyerCallbacks;
        private IAvatarMaterialContainer _avatarMaterialContainer;
        private IJellyFacebookSettings _facebokSettings;

        private Texture2D _defaultFacebookProfile;
    }
}
