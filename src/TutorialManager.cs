using UnityEngine;

// Steps of the first-session tutorial: the name, then a press of the red button, then done.
public class TutorialManager : JellySingleton<TutorialManager, TutorialManager>
{
    [SerializeField] private TutorialState _startState;

    public TutorialState CurrentState { get; private set; }

    public override void Init()
    {
        CurrentState = _startState;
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
        }
    }

    public enum TutorialState
    {
        EnterName,
        PressRedButton,
        Ended
    }
}
