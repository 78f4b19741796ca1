/*
 * Shows the current cash king's name, cash and avatar in a bar and animates the bar when they
 * change. Start fills the bar from the client's latest player image and subscribes to its
 * state-change event. Each change runs ChangeCashKing, which tweens the bar out by HiddenPosition.
 * OnHidCashKing then refreshes the text and avatar and tweens the bar back to its starting spot,
 * and OnChangedCashKing ends the chain with particles. _isAnimating blocks a second change until
 * that chain completes, and ShowParticles and HideParticles run a separate steal effect that moves
 * the avatar and restores it.
 */
using UnityEngine;
using System.Collections;
using JellyTools;
using JellyTools.Extensions;
 
[RequireComponent(typeof (MoveTween))]
public class CashKingBar : JellySingleton<CashKingBar, CashKingBar>
{
    public exSpriteFont Name;
    public exSpriteFont Cash;
    /// <summary>
    /// Local position the avatar tweens to when ShowParticles runs; HideParticles snaps it back to
    /// the position cached in Start.
    /// </summary>
    public Vector3 AvatarTargetPosition = new Vector3(2.35f, 10.5f, 0.7f);
    public PlayerAvatar Avatar;
 
    /// <summary>
    /// Offset added to the bar's current local position to get the hide-tween target, not an
    /// absolute position.
    /// </summary>
    public Vector3 HiddenPosition;
    private Vector3 _initialPosition;
    private MoveTween _moveTween;
    private SimplePlayer _currentCK;
    private int _currentCash;

    public VectorTweenData ShowCashKingTweenData;
    public VectorTweenData HideCashKingTweenData;

    private MoveTween _avatarMoveTween;
    private Vector3 _initialAvatarPosition;
 
    public ParticleSystem CashKingChangeParticles;
    public ParticleSystem StealParticles;
    private bool _isAnimating;

    private CKMClient CkmClient {
        get
        {
            return JellyServiceLocator.CkmClient;
        }
    }

    void Start()
    {
        // Until GameManager is initialised nothing is cached or subscribed, so _moveTween stays
        // null and ChangeCashKing returns at its guard.
        if ( !JellySingletonHolder<GameManager, GameManager>.Instance.IsInit )
            return;
        // The show tween always returns to the bar's starting local position, whatever offset the
        // hide tween used.
        _initialPosition = ShowCashKingTweenData.Target = transform.localPosition;
        ShowCashKingTweenData.EaseType = HideCashKingTweenData.EaseType = Easing.EaseType.EaseOutBack;
        ShowCashKingTweenData.Time = HideCashKingTweenData.Time = 0.35f;
        _moveTween = GetComponent<MoveTween>();

        _avatarMoveTween = Avatar.GetComponent<MoveTween>();
        _initialAvatarPosition = Avatar.transform.localPosition;
        StealParticles.gameObject.SetActive(false);
        SetPlayer(CkmClient.LatestPlayerImage);

        CkmClient.OnPlayerStateChanged+=OnPlayerStateChanged;
    }

    protected override void OnDestroy()
    {
        CkmClient.OnPlayerStateChanged-=OnPlayerStateChanged;
        base.OnDestroy();
    }

    /// <summary>
    /// The player argument is ignored; ChangeCashKing reads the client's latest image itself.
    /// </summary>
    private void OnPlayerStateChanged(Player player) {
        ChangeCashKing();
    }
 
    public void ChangeCashKing(bool testAnimation = false)
    {
        // Skips the change when the bar can't animate, is already mid-sequence, or the king's name
        // and cash both match what is shown; testAnimation forces the sequence to run past every
        // one of these checks.
        if (!gameObject || !this || !gameObject.activeSelf || _isAnimating || !JellySingletonHolder<GameManager, GameManager>.Instance.IsInit || 
            CkmClient.LatestPlayerImage == null || 
            CkmClient.LatestPlayerImage.CashKing == null || 
            _moveTween == null ||
            JellySingletonHolder<TransitionManager, TransitionManager>.Instance.IsTransitioning ||
            _currentCK != null && _currentCK.Name == CkmClient.LatestPlayerImage.CashKing.Name && _currentCash == CkmClient.LatestPlayerImage.CashKingCash)
	    {
            if(!testAnimation)
                return;            
        }

        Player newPlayer = CkmClient.LatestPlayerImage;
        // The new king is stored before animating, so repeat state events during the tween match
        // it and are skipped.
        _currentCK = newPlayer.CashKing;
        _currentCash = newPlayer.CashKingCash;
        _isAnimating = true;

        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.CashKingBarChange);

        _moveTween.OnTweenComplete += OnHidCashKing;
        HideCashKingTweenData.Target = transform.localPosition + HiddenPosition;
        JellyTweenUtil.Play(_moveTween, HideCashKingTweenData);
    }

    private void OnHidCashKing() {
        SetPlayer(CkmClient.LatestPlayerImage);
        // Assigning rather than adding drops OnHidCashKing, so the hide callback runs once per
        // change.
        _moveTween.OnTweenComplete = OnChangedCashKing;
        JellyTweenUtil.Play(_moveTween, ShowCashKingTweenData);
    }

    private void OnChangedCashKing() {
        _isAnimating = false;
        _moveTween.OnTweenComplete = null;
        CashKingChangeParticles.Play();
    }
 
    private void SetPlayer(Player player)
    {
        if (gameObject == null)
        {
            return;
        }

        if(!JellySingletonHolder<GameManager, GameManager>.Instance.IsInit )
            return;
        if (player != null && player.CashKing != null)
        {
            // A null name shows as "???"; a player with no cash king leaves the bar as it was.
            string cashKingName = player.CashKing.Name == null ? "???" : player.CashKing.Name;
            _currentCK = player.CashKing;
            _currentCash = player.CashKingCash;
 
            Name.text = cashKingName;
            // N0 gives a whole number with group separators in the current culture, e.g. 1234567
            // as 1,234,567 in English.
            Cash.text = player.CashKingCash.ToString("N0");
            Name.Commit();
            Cash.Commit();
            Avatar.SetProfile(player.CashKing);
        }
    }
 
    public IEnumerator ShowParticles(float delay)
    {
        if (StealParticles.isPlaying || StealParticles.isPaused)
        {
            StealParticles.Stop(true);
        }

        StealParticles.SetParticles(JellySingletonHolder<GameManager, GameManager>.Instance.EmptyParticles, 0);
 
        _avatarMoveTween.Play(AvatarTargetPosition, 0.1f, Easing.EaseType.EaseInQuad, 0f, true);

        StealParticles.gameObject.SetActive(true);

        yield return new WaitForSeconds(delay);

        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.StealBadgeEffect);

        StealParticles.Play(true);
    }
 
    /// <summary>
    /// Undoes ShowParticles: stops and hides the steal particles and puts the avatar back where
    /// Start found it.
    /// </summary>
    public void HideParticles()
    {
        StealParticles.Stop(true);
        StealParticles.gameObject.SetActive(false);
        Avatar.transform.localPosition = _initialAvatarPosition;
    }
 
    public override void Init()
    {
    }
}
