/*
 * Keeps a coin count in memory, starting at 0. The count is written to the text on each add and
 * whenever the button is shown. Init does nothing.
 */
using TMPro;
using UnityEngine;

public class SlotMachine : JellySingleton<SlotMachine, SlotMachine>
{
    [SerializeField] private GameObject _button;
    [SerializeField] private TextMeshProUGUI _coinsText;

    private int _coins;

    public override void Init()
    {
    }

    public void AddCoins(int amount)
    {
        _coins += amount;
        _coinsText.text = _coins.ToString();
    }

    public void ShowAndUpdateButton()
    {
        _button.SetActive(true);
        _coinsText.text = _coins.ToString();
    }
}
