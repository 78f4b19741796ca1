/*
 * Runs the client side of a cannon attack on another player's island, from a spin-wheel result
 * through the shot animation to the result popup and the return to the wheel. BeginAttackSequence
 * prepares the target island and shows the cannon. The cannon's OnShowComplete event, subscribed
 * in Start, leads through LoadCannon and a transition to OnReachedEnemyIsland, whose
 * FinishAttackBeginSequence waits for the island to load and then lets the player press the attack
 * buttons. Attack sends the request, turns the cannon, waits until OnAttackCallback stores
 * _attackResponse, and then plays a hit or a block from it. Each stage releases the shared
 * _inputLock before taking a new one, and OnResultPopupClosed clears the response and calls
 * ReturnToWheel.
 */
using System;
using System.Collections;
using Assets.Scripts.Managers;
using PirateKings;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Game.MyPirateAvatar.DataTypes;
using PirateKings.Input;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;

/// <summary>
/// Manager for all the attack sequence events.
/// </summary>
public class AttackManager : JellySingleton<AttackManager, AttackManager>
{
    /// <summary>
    /// Name of the clip on the cannon's Animation component. It is used both to play the shot and
    /// to read the clip length, half of which becomes the delay before the ball leaves.
    /// </summary>
    private const string SHOOT_ANIMATION = "Fire";
    /// <summary>
    /// Amount passed to AnalyticsManager.AddEarnings after a hit. It does not depend on the
    /// GoldGained value in the response.
    /// </summary>
    private const int ATTACK_HIT_GOLD_REWORD = 300000;
    /// <summary>
    /// Amount passed to AnalyticsManager.AddEarnings when the shot is blocked by a shield.
    /// </summary>
    private const int ATTACK_BLOCK_GOLD_REWORD = 100000;

    #region Variables

    /// <summary>
    /// Latest server reply for the current attack. While it is null, Attack keeps waiting. It is
    /// cleared in BeginAttackSequence, after an island change, after a connection failure and when
    /// the result popup closes.
    /// </summary>
    private AttackResponse _attackResponse;
    /// <summary>
    /// The player being attacked. Attack reads it when it is called to choose the server call, and
    /// the result popups and analytics also use it.
    /// </summary>
    private SimplePlayer _currentTarget;
    /// <summary>
    /// Stored by BeginAttackSequence and used only for the analytics entry at the end of the
    /// attack.
    /// </summary>
    private bool _forcedAfterDisconnection;
    /// <summary>
    /// True when the random island compares equal (CompareTo returns 0) to the player's own island.
    /// It is reported to achievements only for random attacks.
    /// </summary>
    private bool _isTargetHasTheSameIsland;
    /// <summary>
    /// The single input lock this manager holds. Each stage unlocks it before locking again, so
    /// earlier locks are released before new ones are taken.
    /// </summary>
    private InputLockObject _inputLock;

    #endregion

    #region Init & Unity

    private void Start()
    {
        // In this class, LoadCannon is reached only through this handler, so the subscription is
        // what carries BeginAttackSequence on past the cannon appearing.
        CannonAnimations.Instance.OnShowComplete += OnCannonShowComplete;
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Begins the attack sequence.
    /// </summary>
    public void BeginAttackSequence(SpinWheelResponse result, bool forcedAfterDisconnection)
    {
        IslandManager.Instance.AttackIsland.gameObject.SetActive(true);

        // Both the island and the target are required. If either is missing, an error popup is
        // shown and nothing below runs, so no input lock is taken and the cannon is not shown.
        if (result.RandomAttackIsland == null ||
            result.RandomAttackTarget == null)
        {
            Debug.LogError("Island is null", gameObject);
            GUIManager.Instance.ShowSimpleTextPopup(SimpleTextPopup.MessageTextType.ServerError);
            return;
        }

        IslandManager.Instance.AttackIsland.Type = Island.IslandType.AttackIsland;
        // Both flags start false. FinishAttackBeginSequence sets DidReachIslandView to true on
        // arrival and waits for ViewIslandLoaded, so resetting them stops values left from an
        // earlier attack from ending that wait early.
        JellyServiceLocator.OtherPlayerIslandManager.DidReachIslandView = JellyServiceLocator.OtherPlayerIslandManager.ViewIslandLoaded = false;
        StartCoroutine(JellyServiceLocator.OtherPlayerIslandManager.ChangeIslandState(true, true));

        _forcedAfterDisconnection = forcedAfterDisconnection;
        // Cleared so that Attack's wait loop only ends on the reply to this attack's request.
        _attackResponse = null;
        IslandManager.Instance.AttackIsland.Shield.HideShield();

        // While the intro plays, input is locked to mode None. FinishAttackBeginSequence swaps
        // this lock for a GUI-only one.
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, this.name, "Begin Attack Sequence"));
        JellyServiceLocator.OtherPlayerIslandManager.CurrentPlayer = result.RandomAttackTarget;
        JellyServiceLocator.OtherPlayerIslandManager.RandomIsland = result.RandomAttackIsland;
        _isTargetHasTheSameIsland = result.RandomAttackIsland.CompareTo(IslandManager.Instance.PlayerIsland.IslandObject) == 0;

        // Items load in a coroutine. FinishAttackBeginSequence reads its progress through
        // GetIslandLoadProgress.
        StartCoroutine(IslandManager.Instance.AttackIsland.SetItems(result.RandomAttackIsland, JellyServiceLocator.OtherPlayerIslandManager.OnLoadedIslandItems));
        JellyServiceLocator.GameplayEventBus.ReportAttackSequenceStarted(result.RandomAttackTarget.PirateAvatar);

        var pirateAvatar = JellyServiceLocator.PirateAvatarsInventory[result.RandomAttackTarget.PirateAvatar];
        // The flag texture is applied whenever the avatar's icon data arrives, separately from the
        // rest of the sequence.
        pirateAvatar.GetIconsVisualDataAsync((resultType, visualData) =>
        {
            IslandManager.Instance.AttackIsland.SetFlag(visualData.PirateFlagTexture);
        });

        SetNewTarget(result.RandomAttackTarget);

        // Frees assets that nothing references any more before the new island and cannon content
        // are used.
        Resources.UnloadUnusedAssets();
        AttackMenu.Instance.UpdateRevengeList(result.RandomAttackTarget, result.RevengeList);

        Wheel.Instance.SetButtonVisibility(false);
        // The sequence continues through CannonAnimations.OnShowComplete, which leads to
        // OnCannonShowComplete.
        StartCoroutine(CannonAnimations.Instance.ShowCannon());
    }

    private void OnCannonShowComplete()
    {
        StartCoroutine(LoadCannon());
    }

    /// <summary>
    /// Plays the load animation, gives it 0.3 s, then starts the transition to the Attack state.
    /// OnReachedEnemyIsland is passed as the callback for when the transition completes.
    /// </summary>
    private IEnumerator LoadCannon()
    {
        CannonAnimations.Instance.PlayCannonLoad();
        yield return new WaitForSeconds(0.3f);

        StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.Attack, TransitionManager.TransitionTrigger.None, OnReachedEnemyIsland));
    }

    private void OnReachedEnemyIsland()
    {
        StartCoroutine(FinishAttackBeginSequence());
    }

    private IEnumerator FinishAttackBeginSequence()
    {
        JellyServiceLocator.OtherPlayerIslandManager.DidReachIslandView = true;

        LoadingIcon.Instance.Show(CameraManager.WorldPointToGUIPoint((CannonAnimations.Instance.transform.position + Vector3.up * 4)));
        // Both conditions must hold: the attack island's item progress must reach 1 and the
        // other-player manager must report its view loaded. Each frame the percentage is shown,
        // for example 0.5 while half the items are loaded.
        while (JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.GetIslandLoadProgress() < 1 ||
               !JellyServiceLocator.OtherPlayerIslandManager.ViewIslandLoaded)
        {
            LoadingIcon.Instance.ShowPercent(JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.GetIslandLoadProgress());
            yield return new WaitForEndOfFrame();
        }

        LoadingIcon.Instance.Hide();
        StartCoroutine(AttackButtons.Instance.SetAttackButtonsVisibility(true));
        JellyServiceLocator.InputManager.UnlockInput(_inputLock);
        // A GUI-only lock lets the attack buttons be pressed while other input stays blocked.
        // Attack releases this lock as soon as it is called.
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.GuiOnly, this.name, "User chooses target"));
    }

    #endregion

    /// <summary>
    /// Sets the new target.
    /// </summary>
    public void SetNewTarget(SimplePlayer target)
    {
        // Being public, this can change the target after the sequence has started. Attack uses
        // whatever _currentTarget holds when it is called.
        AttackMenu.Instance.ShowTarget(target);
        _currentTarget = target;
        TraceLogSetNewTarget(target);
    }

    /// <summary>
    /// Logs set new target to trace log
    /// </summary>
    /// <param name="target">New target</param>
    private static void TraceLogSetNewTarget(SimplePlayer target)
    {
        // A null target is logged on its own line, so the formatted message never reads fields
        // from null.
        if (target != null)
        {
            JellyServiceLocator.TraceLogManager.WriteEntry(string.Format("Change target: FBID: {0},     Name: {1},    Type: {2}", target.FBID, target.Name, target.PlayerType), "Main");
        }
        else
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("Change target: NULL target!", "Main");
        }
    }

    /// <summary>
    /// Performs the attack sequence.
    /// </summary>
    /// <returns>The attack sequence.</returns>
    public IEnumerator Attack(IslandItemType targetItem)
    {
        JellyServiceLocator.InputManager.UnlockInput(_inputLock);
        // Input stays fully locked (None) from the shot until the reply has been handled.
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, this.name, "Cannon attack"));
        // The friend check comes first. A target in the friends list is attacked as a friend
        // whatever its PlayerType; otherwise the type decides. For example, a Revenge-type target
        // who is also a friend goes through AttackFriend. Any other type throws before any
        // animation starts.
        switch (JellyServiceLocator.FriendsManager.Friends.Contains(_currentTarget) ? SimplePlayer.SimplePlayerType.Friend : _currentTarget.PlayerType)
        {
            case SimplePlayer.SimplePlayerType.Random:
                CkmClient.AttackRandom(targetItem, OnAttackCallback);
                // Achievements are told about a random attack as soon as the request is sent,
                // before any reply arrives.
                AchievementManager.OnAttackRandom(_isTargetHasTheSameIsland);
                break;

            case SimplePlayer.SimplePlayerType.Friend:
                CkmClient.AttackFriend(_currentTarget.SecretKey, targetItem, OnAttackCallback);
                break;

            case SimplePlayer.SimplePlayerType.Revenge:
                // A revenge attack is identified by the other-player manager's RevengeIndex, not
                // by the target object.
                CkmClient.AttackRevenge(JellyServiceLocator.OtherPlayerIslandManager.RevengeIndex, targetItem, OnAttackCallback);
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        JellyServiceLocator.TraceLogManager.WriteEntry("Attacking: " + targetItem, "Main");
        StartCoroutine(AttackButtons.Instance.SetAttackButtonsVisibility(false));
        Island island = IslandManager.Instance.AttackIsland;
        // The island's indexer returns the container for the chosen item, and its sprite transform
        // is the point the cannon aims at.
        ItemContainer itemContainer = island[targetItem];
        Transform target = itemContainer.Sprite.transform;

        CannonAnimations cannonAnimations = CannonAnimations.Instance;
        GameObject cannonBall = cannonAnimations.CannonBall;
        Transform camera = UnityEngine.Camera.main.transform;
        Vector3 cameraForward = camera.forward;
        Vector3 cameraTargetVector = target.position - camera.position;
        float angle = Vector3.Angle(cameraTargetVector, cameraForward);
        // Half the shoot clip's length. For example, a 1.2 s clip gives 0.6 s. Both the ball tween
        // delay and the sound waits use this value, so the ball leaves halfway through the
        // animation.
        float animationDelay = cannonAnimations.GetComponent<Animation>()[SHOOT_ANIMATION].length * 0.5f;

        JellySingletonHolder<AudioManager, AudioManager>.Instance.StopFXLoop();
        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackSparksBlowOut);
        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonRotate);
        Hashtable htTween = new Hashtable();
        htTween["islocal"] = true;
        htTween["time"] = 0.5f;
        // Vector3.Angle has no sign, so the sign comes from comparing the x of the direction to
        // the target with the camera forward's x. For example, an angle of 20 gives a local Y of
        // 200 when the target lies to the right and 160 when it lies to the left; X is tilted by
        // 30. ResetCannonRoation turns it back to (0,180,0).
        htTween["rotation"] = new Vector3(30, 180 + (angle * (cameraTargetVector.normalized.x > cameraForward.x ? 1 : -1)), 0);
        iTween.RotateTo(cannonAnimations.gameObject, htTween);

        // Matches the 0.5 s rotate tween, so the cannon has finished turning before the reply is
        // checked.
        yield return new WaitForSeconds(0.5f);

        // Attack keeps polling until OnAttackCallback sets _attackResponse; any response ends the
        // wait, including one with null PlayerState. A null one arrives as a connection failure.
        while (_attackResponse == null)
        {
            yield return new WaitForEndOfFrame();
        }

        // IsConnectionFailure is also set by OnAttackCallback when no response object arrives.
        if (!_attackResponse.IsConnectionFailure)
        {
            // -- Not Connection Failure Flow --

            if (_attackResponse.ErrorCode == ErrorCodeType.SessionExpired)
            {
                JellyServiceLocator.InputManager.UnlockInput(_inputLock);
                _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.GuiOnly, this.name, "Session Expired"));// It's important to block the user AFTER the service call has returned, so that the logout wouldn't be blocked by the lock.
                // The routine ends here with _attackResponse still set and the attack buttons
                // hidden.
                JellyServiceLocator.InputManager.ClearModal();
            }
            else if (_attackResponse.UpdatedVictimIsland != null)
            {
                // A non-null UpdatedVictimIsland means the victim's island has changed. No shot is
                // fired: a new target is chosen with the updated island, a popup explains this,
                // and the response is cleared so that a later Attack waits for a fresh reply.
                JellyServiceLocator.InputManager.UnlockInput(_inputLock);
                StartCoroutine(JellyServiceLocator.OtherPlayerIslandManager.ChooseNewTargetCoroutine(_currentTarget, JellyServiceLocator.OtherPlayerIslandManager.RevengeIndex, true, _attackResponse.UpdatedVictimIsland));
                StartCoroutine(GUIManager.Instance.SimpleTextPopup.Show(SimpleTextPopup.MessageTextType.AttackIslandChanged));
                StartCoroutine(ResetCannonRoation());
                _attackResponse = null;
            }
            else
            {
                OpenGraph.PostIslandAttack(island.IslandObject.Level, targetItem, JellyServiceLocator.PirateKingsFacebook.FirstName, _attackResponse.Result, _currentTarget.Name);
                LoginResponseContainer.LoginResponse.StoredAttackOrSteal = null;// Once attack response is processed - remove it from login response as it's no longer valid

                #region Analytics

                // The state is read before SetItem below changes the container, so isDoneAsDamaged
                // and the item name describe the item as it was before this hit.
                ItemContainerBase.ItemState itemState = itemContainer.CurrentState;
                bool isDoneAsDamaged = itemState == ItemContainerBase.ItemState.Damaged;
                // The null checks guard each level, so a reply without PlayerState or tournament
                // data gives zero points.
                bool isAnyTournamentActionHappened = _attackResponse.PlayerState != null &&
                                                     _attackResponse.PlayerState.TournamentsData != null &&
                                                     _attackResponse.PlayerState.TournamentsData.Length > 0;
                int pointsEarned = 0;
                if (isAnyTournamentActionHappened)
                {
                    // Only AttackDamage and AttackShield entries count. If several match, the last
                    // one's points are kept rather than summed; for example, entries of 10 then 15
                    // give 15.
                    foreach (var tournamentsUpdateData in _attackResponse.PlayerState.TournamentsData)
                    {
                        if (tournamentsUpdateData.DetailedAction == TournamentActionDetalied.AttackDamage ||
                            tournamentsUpdateData.DetailedAction == TournamentActionDetalied.AttackShield)
                        {
                            pointsEarned = tournamentsUpdateData.EarnedPoints;
                        }
                    }
                }

                AnalyticsManager.LogAttackEnded(_currentTarget, _attackResponse.Result, island.IslandObject.Level, targetItem, itemContainer.Level, ItemContainerBase.GetItemName(itemContainer.ItemType, itemContainer.Level, itemContainer.CurrentState == ItemContainerBase.ItemState.Damaged), _forcedAfterDisconnection, _attackResponse.PublicID, isDoneAsDamaged, _attackResponse.GoldGained, pointsEarned);

                #endregion

                TopMenu.Instance.UnpinTop(false, true);
                // Achievements receive GoldGained from the reply in both the hit and the block
                // branches.
                AchievementManager.OnCashGain(_attackResponse.GoldGained);

                // The cannonball is shown in both branches. ResetCannonBall puts it away again at
                // the end of each branch.
                cannonBall.SetActive(true);
                // Every result other than Shield counts as a hit, including DamagedItem and
                // DestroyedItem.
                if (_attackResponse.Result != AttackResult.Shield)
                {
                    htTween.Clear();
                    Vector3[] path = new Vector3[3];
                    path[0] = cannonBall.transform.position;
                    path[2] = target.position;
                    // The arc runs from the ball to the target, with its middle point raised by
                    // CannonBallCurveHeight. For example, a start at (0,0,0), a target at (10,0,0)
                    // and a height of 5 give a middle point of (5,5,0).
                    path[1] = Vector3.Lerp(path[0], path[2], 0.5f) + Vector3.up * cannonAnimations.CannonBallCurveHeight;

                    htTween["path"] = path;
                    htTween["delay"] = animationDelay;
                    htTween["time"] = cannonAnimations.CannonBallFlyTime;
                    htTween["easetype"] = iTween.EaseType.linear;
                    iTween.MoveTo(cannonBall, htTween);

                    // Stopping first makes the shoot clip restart from its beginning even if the
                    // cannon is still animating.
                    cannonAnimations.GetComponent<Animation>().Stop();
                    JellyServiceLocator.AnimationsEventBus.ReportCannonballShot();
                    cannonAnimations.GetComponent<Animation>().Play(SHOOT_ANIMATION);

                    AnalyticsManager.AddEarnings(ATTACK_HIT_GOLD_REWORD);

                    // These waits follow the tween: animationDelay until the ball leaves, then
                    // CannonBallFlyTime until it lands, so the boom, shake and hit animation
                    // happen on impact.
                    yield return new WaitForSeconds(animationDelay);
                    JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonShoot);
                    JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonWhistle);
                    yield return new WaitForSeconds(cannonAnimations.CannonBallFlyTime);
                    JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackBoom);
                    JellySingletonHolder<CameraShake, CameraShake>.Instance.Shake(0.1f, 0.008f);
                    JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.PlayAttackAnimation(_attackResponse.Result, Vector3.zero, itemContainer.ItemType);
                    // Cash is taken from the client's latest player image rather than from the
                    // attack response.
                    JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash, true);// Update player cash

                    // This only plays the doubled-cash effect. The powerup stays active until
                    // DeactivateDoubleHitPowerup runs when the transition to the wheel ends.
                    HandleDoubleHitPowerup();

                    // DamagedItem leaves an item at the container's current level; any other hit
                    // result sets level 0. The position is looked up for the level before the
                    // change.
                    itemContainer.SetItem(_attackResponse.Result == AttackResult.DamagedItem ? new IslandItem(true, itemContainer.Level) : new IslandItem(true, 0), Island.IslandType.AttackIsland, JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.GetItemPosition(targetItem, itemContainer.Level), false);
                    cannonAnimations.ResetCannonBall();
                }
                else
                {
                    // BLOCK Flow //

                    Shield shield = JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.Shield;

                    htTween.Clear();
                    Vector3[] path1 = new Vector3[3];
                    path1[0] = cannonBall.transform.position;
                    // The ray is cast from the arc's peak toward the item. The first collider it
                    // meets, if any, gives the impact point and its surface normal.
                    path1[1] = Vector3.Lerp(path1[0], target.position, 0.5f) + Vector3.up * cannonAnimations.CannonBallCurveHeight;
                    Vector3 dir = (target.position - path1[1]).normalized;
                    RaycastHit hitInfo;
                    bool didHitShield = Physics.Raycast(path1[1], dir, out hitInfo);
                    Vector3 point = hitInfo.point;
                    if (targetItem == IslandItemType.Ships)
                    {
                        // The lift applies to the hit point, so it changes the path only when the
                        // ray hit something.
                        point.y += 1f;
                    }

                    if (didHitShield)
                    {
                        // When the ray hits, the ball stops 0.5 units out along the surface
                        // normal. When it misses, it stops halfway between the target and the
                        // arc's peak.
                        path1[2] = point + hitInfo.normal * 0.5f;
                    }
                    else
                    {
                        path1[2] = Vector3.Lerp(target.position, path1[1], 0.5f);
                    }

                    htTween["path"] = path1;
                    htTween["delay"] = animationDelay;
                    // The flight takes 0.75 of CannonBallFlyTime. The waits of 0.5 and then 0.25
                    // of that time below add up to the same 0.75, so the crack effects start when
                    // the ball arrives.
                    htTween["time"] = cannonAnimations.CannonBallFlyTime * 0.75f;
                    htTween["easetype"] = iTween.EaseType.linear;
                    iTween.MoveTo(cannonBall, htTween);

                    AnalyticsManager.AddEarnings(ATTACK_BLOCK_GOLD_REWORD);

                    JellyServiceLocator.AnimationsEventBus.ReportCannonballShot();
                    cannonAnimations.GetComponent<Animation>().Play(SHOOT_ANIMATION);

                    yield return new WaitForSeconds(animationDelay);
                    JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonShoot);
                    JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonWhistle);
                    yield return new WaitForSeconds(cannonAnimations.CannonBallFlyTime * 0.5f);

                    // The shield fades in while the ball is still on its way.
                    StartCoroutine(shield.FadeShield(true));
                    yield return new WaitForSeconds(cannonAnimations.CannonBallFlyTime * 0.25f);

                    JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackShieldCrack);
                    if (didHitShield)
                    {
                        shield.GlassShatters.transform.position = point;
                        shield.Cracks.transform.position = point;
                        // The cracks are turned to face the surface normal only when the ray hit.
                        // On a miss, only their position is set.
                        shield.Cracks.transform.forward = hitInfo.normal;
                    }
                    else
                    {
                        shield.GlassShatters.transform.position = path1[2];
                        shield.Cracks.transform.position = path1[2];
                    }

                    shield.GlassShatters.Play();
                    shield.Cracks.SetActive(true);

                    Vector3[] path2 = new Vector3[3];
                    path2[0] = path1[2];
                    // The rebound ends at ground height under the impact point, moved 10 units
                    // back along the camera's forward direction. For example, an impact at (4,3,8)
                    // with forward (0,0,1) ends at (4,0,-2). The middle of the rebound is raised
                    // to 0.7 of the curve height.
                    path2[2] = new Vector3(path1[2].x, 0, path1[2].z) + cameraForward * -10;
                    path2[1] = Vector3.Lerp(path1[2], path2[2], 0.5f) + Vector3.up * cannonAnimations.CannonBallCurveHeight * 0.7f;

                    htTween["easetype"] = iTween.EaseType.linear;
                    // The table still holds the first tween's delay, so it is reset to 0 so that
                    // the rebound starts at once.
                    htTween["delay"] = 0;
                    htTween["path"] = path2;
                    htTween["time"] = cannonAnimations.CannonBallFlyTime * 0.5f;
                    iTween.MoveTo(cannonBall, htTween);

                    // For a block, the animation is given the impact point and
                    // IslandItemType.Animals, whichever item was targeted.
                    JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.PlayAttackAnimation(_attackResponse.Result, didHitShield ? point : path1[2], IslandItemType.Animals);
                    JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash, true);// Update player cash

                    HandleDoubleHitPowerup();

                    yield return new WaitForSeconds(cannonAnimations.CannonBallFlyTime * 0.5f);

                    // The splash plays where the rebound ends, after the rebound's 0.5 share of
                    // the flight time.
                    JellySingletonHolder<WaterSplash, WaterSplash>.Instance.Play(path2[2]);

                    cannonAnimations.ResetCannonBall();
                    yield return new WaitForSeconds(1);

                    GUIManager.Instance.ShowDefenseShield();
                }

                // This runs after both branches, so HasItems is read after any SetItem above has
                // changed the island.
                ProccessAchievements(island);

                yield return new WaitForSeconds(0.5f);// A bit of a pause before getting back onto the wheel
                // Waiting on the coroutine means the input lock is swapped only after the cannon
                // has turned back.
                yield return StartCoroutine(ResetCannonRoation());

                JellyServiceLocator.InputManager.UnlockInput(_inputLock);
                // A GUI-only lock lets the result popup be used. Its close callback,
                // OnResultPopupClosed, carries the flow on.
                _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.GuiOnly, this.name, "Attack finished"));
                IslandManager.Instance.AttackIsland.ShowAvatar(_currentTarget, false, false);
                if (_attackResponse.Result == AttackResult.Shield)
                {
                    ActionPopupManager.Instance.ShowAttackBlocked(_currentTarget, _attackResponse.GoldGained, ActionPopupManager.ActionQueue.ActionQueueType.AttackBlocked, OnResultPopupClosed);
                }
                else
                {
                    // The popup's destroyed flag is set only for DestroyedItem; DamagedItem shows
                    // as damage.
                    ActionPopupManager.Instance.ShowAttack(_currentTarget, IslandItemNameConverter.GetItemName(targetItem), _attackResponse.Result == AttackResult.DestroyedItem, _attackResponse.GoldGained, ActionPopupManager.ActionQueue.ActionQueueType.Attack, isDoneAsDamaged, OnResultPopupClosed);
                }
            }
        }
        else
        {
            // -- Connection Failure Flow --
            _attackResponse = null;
            // After a connection failure the cannon turns back, the buttons return, and a GUI-only
            // lock lets the player try again. Because _attackResponse was cleared, a retry waits
            // for a new reply.
            yield return StartCoroutine(ResetCannonRoation());
            yield return StartCoroutine(AttackButtons.Instance.SetAttackButtonsVisibility(true));
            JellyServiceLocator.InputManager.UnlockInput(_inputLock);
            _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.GuiOnly, this.name, "Connection Failure"));
        }
    }

    /// <summary>
    /// Handles the double hit powerup.
    /// </summary>
    private void HandleDoubleHitPowerup()
    {
        // The doubled-cash effect plays only when the powerup exists and is active.
        PowerupBase powerUp = JellyServiceLocator.PowerupManager.GetPowerUp(PowerupType.DoubleHit);
        if (powerUp != null &&
            powerUp.IsActive)
        {
            JellyServiceLocator.PowerupFxManager.PlayBonusCashReceived(2);
        }
    }

    /// <summary>
    /// Process any possible achievements
    /// </summary>
    /// <param name="victimIsland">The victim island</param>
    private void ProccessAchievements(Island victimIsland)
    {
        bool attackResultHit = _attackResponse.Result != AttackResult.Shield;
        bool isVictimIslandEmpty = !victimIsland.HasItems;
        // True when the target's PirateAvatar string equals the player's own, ignoring case.
        bool isKingAttack = _currentTarget.PirateAvatar.Equals(GameManager.Instance.PlayerMetadata.PirateAvatar, StringComparison.InvariantCultureIgnoreCase);
        AchievementManager.OnAttack(attackResultHit, isVictimIslandEmpty, isKingAttack);
    }

    /// <summary>
    /// Animates the cannon back to it's original rotation.
    /// </summary>
    private IEnumerator ResetCannonRoation()
    {
        // Turns the cannon back to local (0,180,0) over 0.5 s and waits the same time, so callers
        // that yield on it resume after the turn has ended.
        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonRotate);
        Hashtable htTween = new Hashtable();
        htTween["islocal"] = true;
        htTween["time"] = 0.5f;
        htTween["rotation"] = new Vector3(0, 180, 0);
        iTween.RotateTo(CannonAnimations.Instance.gameObject, htTween);

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Returns to wheel after result popup close.
    /// </summary>
    private void OnResultPopupClosed()
    {
        // Result must be read before _attackResponse is cleared a few lines below. The shield
        // fades out with no duration.
        if (_attackResponse.Result == AttackResult.Shield)
        {
            StartCoroutine(IslandManager.Instance.AttackIsland.Shield.FadeShield(false, 0.0f));
        }

        _attackResponse = null;
        IslandManager.Instance.AttackIsland.HideAvatar();
        JellyServiceLocator.InputManager.UnlockInput(_inputLock);
        // ReturnToWheel releases this lock on its first line.
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, this.name, "Result Popup Closed"));
        ReturnToWheel();
    }

    /// <summary>
    /// Returns to wheel.
    /// </summary>
    public void ReturnToWheel()
    {
        JellyServiceLocator.InputManager.UnlockInput(_inputLock);
        // DeactivateDoubleHitPowerup is the transition's callback, so the powerup is switched off
        // only once the wheel has been reached.
        StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.Wheel, TransitionManager.TransitionTrigger.None, DeactivateDoubleHitPowerup));
        Wheel.Instance.SetButtonVisibility(true);
        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackReturn);
        // Puts back the island type that BeginAttackSequence set to AttackIsland.
        IslandManager.Instance.AttackIsland.Type = Island.IslandType.ViewIsland;
    }

    /// <summary>
    /// Deactivates the double hit power up.
    /// </summary>
    private void DeactivateDoubleHitPowerup()
    {
        // The as cast gives null both when no powerup is returned and when it is not a
        // DoubleHitPowerup, and the null check covers both.
        DoubleHitPowerup doubleHitPowerup = JellyServiceLocator.PowerupManager.GetPowerUp(PowerupType.DoubleHit) as DoubleHitPowerup;
        if (doubleHitPowerup != null)
        {
            doubleHitPowerup.Deactivate();
        }
    }

    /// <summary>
    /// Called when attack response is returned.
    /// </summary>
    private void OnAttackCallback(AttackResponse attackResponse)
    {
        // Stored before the checks so Attack's wait loop ends even when PlayerState is missing;
        // only the trace entry is skipped then. No response at all is taken as a connection failure.
        _attackResponse = attackResponse ?? new AttackResponse { IsConnectionFailure = true };
        if (attackResponse == null)
        {
            Debugger.Log("attackResponse is null!", Debugger.LogLevelType.Error);
            return;
        }

        if (attackResponse.PlayerState == null)
        {
            Debugger.Log("attackResponse.PlayerState is null!", Debugger.LogLevelType.Error);
            return;
        }

        // The trace entry records the gold gained and the cash from PlayerState, which the check
        // above ensures is present.
        JellyServiceLocator.TraceLogManager.WriteEntry("Attack complete:    gained gold: " + attackResponse.GoldGained + ",    new amount: " + attackResponse.PlayerState.Cash, "Main");
    }

    /// <summary>
    /// Initiates the singleton.
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// Reads the client from the service locator on every access rather than keeping a reference.
    /// </summary>
    private CKMClient CkmClient
    {
        get { return JellyServiceLocator.CkmClient; }
    }
}
