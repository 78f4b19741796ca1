/*
 * Claims the end-of-tutorial reward on the server and then plays the spins bottle animation with
 * the new spin count. ClaimTutorialRequest wraps the CkmClient callback in a Promise<int> that
 * resolves with the player's spins. PlaySpinsBottleEffect runs a coroutine that closes the
 * tutorial end popup, plays the wheel spins animation, waits for it to finish and fills the spin
 * bar. On completion the command reports the claim, shows queued popups and releases. Failures are
 * logged to the debugger and Crashlytics and fail the command.
 */
using System;
using System.Collections;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using JellyTools;
using RSG;
using strange.extensions.command.impl;
using PirateKings.Game.Events;

namespace PirateKings.Assets.Scripts.Framework.Commands.Tutorial
{
    public class ClaimEndTutorialRewardCommand : Command
    {
        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }
        
        [Inject]
        public IPopupManager PopupManager { get; set; }
        
        [Inject]
        public IPirateKingsGameplayEventBus GameplayEvents { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive across the server request and the coroutine.
            Retain();

            // Each Catch calls Fail and passes the rejection on, so a failed request skips the
            // animation step.
            ClaimTutorialRequest()
                .Catch(e => DoneFail(e, "Tutorial end request failed"))
                .Then(spinsAmount => PlaySpinsBottleEffect(spinsAmount))
                .Catch(e => DoneFail(e, "Tutorial end animation failed"))
                .Done(DoneSuccess);
        }

        /// <summary>
        /// Shared failure handler. It writes the exception message to the debug log, records it in
        /// Crashlytics under TutorialEnd with the step's message, and then fails the command.
        /// </summary>
        private void DoneFail(Exception e, string logMessage)
        {
            Debugger.Log(e.Message, Debugger.LogLevelType.Error);
            CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.TutorialEnd, logMessage, e.Message);
            Fail();
        }

        private void DoneSuccess()
        {
            GameplayEvents.ReportTutorialGiftClaimed();
            // Queued popups are shown only after the reward sequence is done, so they do not
            // appear over the animation.
            GUIManager.Instance.ShowQueuedPopups();
            Release();
        }

        /// <summary>
        /// Resolves with the spin count from the response's player state. For example, if the
        /// server reports 50 spins, the spin bar is later drawn at 50. A null or invalid response
        /// rejects the promise instead.
        /// </summary>
        private IPromise<int> ClaimTutorialRequest()
        {
            var promise = new Promise<int>();

            CkmClient.ClaimTutorial(r =>
            {
                if (r == null || !r.IsValid)
                {
                    promise.Reject(new Exception("Failed to claim tutorial end prize on server"));
                    return;
                }

                // The wheel tutorial entry in the stored login response is cleared only after the
                // server has accepted the claim.
                LoginResponseContainer.LoginResponse.WheelTutorial = null;
                promise.Resolve(r.PlayerState.Spins);
            });

            return promise;
        }

        /// <summary>
        /// The coroutine resolves the returned promise once the animation has finished and the spin
        /// bar has been updated.
        /// </summary>
        private IPromise PlaySpinsBottleEffect(int spinsAmount)
        {
            var promise = new Promise();
            CoroutineService.StartCoroutine(SpinsBottleEffectCoroutine(spinsAmount, promise));
            return promise;
        }

        IEnumerator SpinsBottleEffectCoroutine(int currentSpinsAmount, Promise completionPromise)
        {
            PopupManager.RequestPopupClose(PopupNamesType.TutorialEnd);

            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WheelWinSpins);
            WheelAnimationManager.Instance.ShowWheelAnimation(WheelAnimationType.Spins);

            // Waits one frame per loop pass until the spins wheel animation stops playing.
            while (WheelAnimationManager.Instance.IsPlaying(WheelAnimationType.Spins))
            {
                yield return null;
            }

            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.SpinBarFill);
            SpinBar.Instance.UpdateSpinsBarVisual(currentSpinsAmount);
            // Resolving here lets the chain reach DoneSuccess.
            completionPromise.Resolve();
        }
    }
}
