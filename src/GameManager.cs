using PirateKings.GUI.Popups.FirstAvatarPopup;
using UnityEngine;

public class GameManager : JellySingleton<GameManager, GameManager>
{
    [SerializeField] private bool _canUseCheat;
    [SerializeField] private AvatarEnterNamePopup _enterNamePopup;

    public bool IsInit { get; private set; }
    public bool CanUseCheat
    {
        get { return _canUseCheat; }
    }

    public ParticleSystem.Particle[] EmptyParticles { get; } = new ParticleSystem.Particle[0];

    public SimplePlayer PlayerMetadata
    {
        get { return LoginResponseContainer.LoginResponse.PlayerMetaData; }
    }

    // The player image's balance: a local charge or refund holds until the next server answer.
    public int Spins
    {
        get { return JellyServiceLocator.CkmClient.LatestPlayerImage.Spins; }
        set { JellyServiceLocator.CkmClient.LatestPlayerImage.Spins = value; }
    }

    public override void Init()
    {
    }

    // Called by the game context once the login answer is in: the wheel and the bar show the player;
    // a player who has not entered a name yet gets the name popup and the tutorial from its start.
    public void OnLoggedIn()
    {
        IsInit = true;
        bool enterName = !SaveManager.GetIsEnterNameTutorialDone(LoginResponseContainer.LoginResponse.Key);
        JellySingletonHolder<TutorialManager, TutorialManager>.Instance.Begin(enterName);
        _enterNamePopup.gameObject.SetActive(enterName);
        if (enterName)
        {
            _enterNamePopup.Show(null);
        }
        JellySingletonHolder<Wheel, Wheel>.Instance.ShowEconomy();
        JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(Spins);
        JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateShields(JellyServiceLocator.CkmClient.LatestPlayerImage.Shields, false);
        JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(JellyServiceLocator.CkmClient.LatestPlayerImage.Cash, false, false);
    }

    private void Start()
    {
        Wheel.Instance.OnFinishSpin -= OnFinishSpin;
        Wheel.Instance.OnFinishSpin += OnFinishSpin;
        TransitionManager.Instance.OnTransitionEnd -= OnTransitionEnd;
        TransitionManager.Instance.OnTransitionEnd += OnTransitionEnd;
    }

    // An attack won on the wheel takes the player to the attacked island.
    private void OnFinishSpin(WheelSegmentEconomy economy)
    {
        if (economy.EconomyType == WheelEconomyType.Attack)
        {
            AttackManager.Instance.BeginAttackSequence(Wheel.Instance.WheelButton.LastSpinResponse, false);
        }
    }

    // Back at the wheel from an attack, the button goes on where it was (auto-spin spins again).
    private void OnTransitionEnd(TransitionManager.TransitionState state)
    {
        if (state == TransitionManager.TransitionState.Wheel)
        {
            Wheel.Instance.WheelButton.OnTransitionToWheelComplete();
        }
    }
}
