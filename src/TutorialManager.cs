using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using UnityEngine;

// Steps of the first-session tutorial: the name, then a press of the red button, then done. The
// spin of that press ends it; the tutorial's reward popup then opens while the reward is unclaimed.
public class TutorialManager : JellySingleton<TutorialManager, TutorialManager>
{
    [SerializeField] private PopupManager _popupManager;

    public TutorialState CurrentState { get; private set; }

    public override void Init()
    {
    }

    // Called once the login answer is in: from the name, or ended for a player who entered it.
    public void Begin(bool enterName)
    {
        CurrentState = enterName ? TutorialState.EnterName : TutorialState.Ended;
    }

    public void OnEnterName(bool nameEntered, bool skipped, bool defaultNameSaved)
    {
        if (CurrentState == TutorialState.EnterName)
        {
            CurrentState = TutorialState.PressRedButton;
        }
    }

    public void OnRedButtonPress()
    {
        if (CurrentState == TutorialState.PressRedButton)
        {
            CurrentState = TutorialState.Ended;
            Wheel.Instance.OnFinishSpin -= OnTutorialSpinFinished;
            Wheel.Instance.OnFinishSpin += OnTutorialSpinFinished;
        }
    }

    private void OnTutorialSpinFinished(WheelSegmentEconomy economy)
    {
        Wheel.Instance.OnFinishSpin -= OnTutorialSpinFinished;
        if (LoginResponseContainer.LoginResponse.WheelTutorial != null)
        {
            _popupManager.ShowPopup(PopupNamesType.TutorialEnd, new EmptyPopupData());
        }
    }

    public enum TutorialState
    {
        EnterName,
        PressRedButton,
        Ended
    }
}
