/*
 * Builds and starts the game's StrangeIoC context when the scene root wakes, and gives that
 * context the scene objects it binds. Awake creates a MainGameContext around this view, registers
 * it with JellyServiceLocator, stores it as the ContextView's context, then starts and launches
 * it. The read-only properties only hand out the inspector-assigned fields, so each is null if
 * nothing was assigned in the scene.
 */
using PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.Services;
using PirateKings.FX;
using PirateKings.Game.Wheel;
using strange.extensions.context.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.BootStrapper
{
    /// <summary>
    /// The root of the game scene: builds the game context with the scene objects it binds.
    /// </summary>
    public class MainGameContextView : ContextView
    {
        private void Awake()
        {
            MainGameContext mainGameContext = new MainGameContext(this);
            // Registered before Start and Launch run, so the locator already holds this context
            // while they do.
            JellyServiceLocator.SetGameContext(mainGameContext);
            context = mainGameContext;
            context.Start().Launch();
        }

        /// <summary>
        /// Getter-only, so the context can read these scene objects but not replace them.
        /// </summary>
        public GameObject Game { get { return _game; } }
        public PopupManager PopupManager { get { return _popupManager; } }
        public TopWoodBar TopWoodBar { get { return _topWoodBar; } }
        public TournamentsFxManager TournamentsFxManager { get { return _tournamentsFxManager; } }
        public PremiumStoreFxManager PremiumStoreFxManager { get { return _premiumStoreFxManager; } }
        public MainMenuInterface MainMenuInterface { get { return _mainMenuInterface; } }
        public PowerupFxManager PowerupFxManager { get { return _powerupFxManager; } }
        public SpecialWheelTutorialController SpecialWheelTutorialController { get { return _specialWheelTutorialController; } }
        public ButtonRingController ButtonRingController { get { return _buttonRingController; } }

        // The game's scene objects, inactive until the login answer is in: they read it as they wake.
        [SerializeField] private GameObject _game;
        [SerializeField] private PopupManager _popupManager;
        [SerializeField] private TopWoodBar _topWoodBar;
        [SerializeField] private TournamentsFxManager _tournamentsFxManager;
        [SerializeField] private PremiumStoreFxManager _premiumStoreFxManager;
        [SerializeField] private MainMenuInterface _mainMenuInterface;
        [SerializeField] private PowerupFxManager _powerupFxManager;
        [SerializeField] private SpecialWheelTutorialController _specialWheelTutorialController;
        [SerializeField] private ButtonRingController _buttonRingController;
    }
}
