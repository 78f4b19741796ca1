/*
 * Shows a bonus-cash multiplier: it writes the multiplier into the serialized text, then sets the
 * play_bonus_cash trigger on the serialized animator.
 */
using TMPro;
using UnityEngine;

public class PowerupFxManager : MonoBehaviour, IPowerupFxManager
{
    private const string BONUS_CASH_TRIGGER_NAME = "play_bonus_cash";

    [SerializeField] private TextMeshProUGUI _multiplierText;
    [SerializeField] private Animator _animator;

    // For example, a double hit shows "x2".
    public void PlayBonusCashReceived(int multiplier)
    {
        _multiplierText.text = "x" + multiplier;
        _animator.SetTrigger(BONUS_CASH_TRIGGER_NAME);
    }
}
