/*
 * Unity entry point for the game: the MonoBehaviour stays alive across scene loads and owns the
 * bootstrap IoC context. In Awake it builds the context from serialized inspector references,
 * registers the context with the service locator, starts it, and launches it. When the context
 * reports START, the preloader scene is loaded asynchronously.
 */
using JellyTools;
using JellyTools.FacebookConnector.Utils;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.BootStrapper
{
    using UnityEngine.SceneManagement;

    public class BootstrapperContextView : ContextView
    {
        private void Awake()
        {
            // The object is kept across scene loads so that the root context and its cross-context
            // bindings stay alive after the preloader scene replaces this one.
            DontDestroyOnLoad(gameObject);
            BootstrapperContext bootstrapperContext =
                new BootstrapperContext(this, _appsFlyerCallbacks, _avatarMaterialContainer, _jellyFacebookSettings,
                    _defaultFacebookProfile);
            JellyServiceLocator.SetBootstrapperContext(bootstrapperContext);
            // The listener has to be attached before Launch, because Launch dispatches START at
            // once. Attaching it afterwards would mean the preloader scene is never loaded.
            bootstrapperContext.EventDispatcher.AddListener(ContextEvent.START, OnContextStart);
            context = bootstrapperContext;
            context.Start().Launch();
        }

        private void OnContextStart(IEvent e)
        {
            LoadPreloaderScene();
        }

        private void LoadPreloaderScene()
        {
            // The scene is loaded by build index and replaces the current scene, since no additive
            // mode is passed. This GameObject survives because of DontDestroyOnLoad.
            SceneManager.LoadSceneAsync(PRELOADER_SCENE_BUILD_INDEX);
        }

        private const int PRELOADER_SCENE_BUILD_INDEX = 1;

        [SerializeField] private AppsFlyerTrackerCallbacks _appsFlyerCallbacks;
        /// <summary>
        /// The field uses the concrete types because Unity does not serialize interface-typed
        /// fields. The context receives the container as IAvatarMaterialContainer.
        /// </summary>
        [SerializeField] private AvatarMaterialContainer _avatarMaterialContainer;
        [SerializeField] private JellyFacebookSettings _jellyFacebookSettings;
        [SerializeField] private Texture2D _defaultFacebookProfile;
    }
}
