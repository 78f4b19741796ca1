/*
 * Checks start-up: Boot requests the game scene and binds shared services, and Load logs in and
 * initialises the game manager. The bootstrapper context announces each phase and disposes only
 * once on removal, and a signal dispatch reaches its command. The assembly attribute turns off
 * parallel test runs, since every test class here shares the static scene and server state.
 */
using System;
using System.Collections.Generic;
using GameServerStandIn;
using JellyTools.FacebookConnector.Utils;
using PirateKings.Assets.Scripts.Framework.BootStrapper;
using PirateKings.Framework;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Game.AutoSpin;
using PirateKings.Game.Events;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    public StartTests()
    {
        GameScene.Reset();
    }

    [Fact]
    public void TheGameBootsLoadsItsSceneAndLogsIn()
    {
        GameScene.Boot();
        // Boot asks only for the scene at build index 1; Load then runs the login.
        Assert.Equal(new[] { 1 }, SceneManager.RequestedBuildIndices);

        GameScene.Load();

        Assert.Equal("Jack", LoginResponseContainer.LoginResponse.PlayerMetaData.Name);
        Assert.Equal(50, JellyServiceLocator.CkmClient.LatestPlayerImage.Spins);
        Assert.True(GameManager.Instance.IsInit);
        Assert.Equal(50, GameManager.Instance.Spins);
        // Login is the first request the server records.
        Assert.Equal("Login", GameServer.Current.Requests[0].Name);
        Assert.DoesNotContain(GameScene.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
    }

    [Fact]
    public void TheBootstrapperBindsTheSharedServicesBeforeStart()
    {
        GameScene.Boot();

        Assert.IsType<CoroutineService>(JellyServiceLocator.CoroutineService);
        Assert.IsType<AutoSpinController>(JellyServiceLocator.AutoSpinController);
        Assert.IsType<PirateKingsGameplayEventBus>(JellyServiceLocator.GameplayEventBus);
        Assert.NotNull(JellyServiceLocator.WheelSegmentEconomyManager);
    }

    [Fact]
    public void EachPhaseIsAnnouncedAfterItAndRemovalDisposesOnce()
    {
        // Unity calls no Awake on a component added to an inactive object, so the context here
        // runs only through the explicit Start below.
        GameObject root = new GameObject("Bootstrapper");
        root.SetActive(false);
        BootstrapperContextView view = root.AddComponent<BootstrapperContextView>();
        BootstrapperContext context = new BootstrapperContext(view, null, null, new JellyFacebookSettings(), new Texture2D(1, 1));
        List<string> phases = new List<string>();
        // Each listener records whether ICoroutineService resolves at that moment: not yet when
        // the core components exist, and yes once the bindings are mapped.
        context.EventDispatcher.AddListener(BaseMvcsContext.ContextEvents.CoreComponentsInstatiated,
            () => phases.Add("core, services bound: " + IsBound<ICoroutineService>(context)));
        context.EventDispatcher.AddListener(BaseMvcsContext.ContextEvents.BindingsMapped,
            () => phases.Add("mapped, services bound: " + IsBound<ICoroutineService>(context)));
        context.Start();
        Assert.Equal(new[] { "core, services bound: False", "mapped, services bound: True" }, phases);

        // The disposable is listed twice and OnRemove runs twice, yet Dispose is called only once.
        // After removal, the back key no longer reaches the Android input manager's handler.
        Disposable disposable = new Disposable();
        context.InjectionBinder.Bind<Disposable>().ToValue(disposable);
        context.AddToDisposablesList<Disposable>();
        context.AddToDisposablesList<Disposable>();
        bool backKeyHandled = false;
        context.GetInstance<AndroidInputManager>().OnClosePopup += () => backKeyHandled = true;
        context.OnRemove();
        context.OnRemove();

        Assert.Equal(1, disposable.Count);
        Input.SetKeyDown(KeyCode.Escape);
        Engine.Step(GameScene.Frame);
        Assert.False(backKeyHandled);
    }

    [Fact]
    public void ASignalOfTheGameContextRunsItsCommandWithTheDispatchedValue()
    {
        GameScene.Boot();
        GameScene.Load();

        JellyServiceLocator.GetSignal<ClaimGiftSignal>().Dispatch("gift-2");
        GameScene.Step(0.1f);

        Assert.Contains(GameServer.Current.Requests, request => request.Name == "ClaimGift" && (string)request.Args[0] == "gift-2");
    }

    private static bool IsBound<T>(BaseMvcsContext context)
    {
        // GetInstance throws InjectionException when nothing is bound for T; any other exception
        // passes through to the test.
        try
        {
            context.GetInstance<T>();
            return true;
        }
        catch (InjectionException)
        {
            return false;
        }
    }

    private class Disposable : IDisposable
    {
        public int Count;

        public void Dispose()
        {
            Count++;
        }
    }
}
