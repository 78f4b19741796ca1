using System;
using System.Collections;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using UnityEngine;

// The spin wheel. A spin turns it until the server's answer is in and the minimum spin time has
// passed, then it slows down onto the answer's slot: slot i rests under the pointer at
// i * 360 / slots degrees.
public class Wheel : JellySingleton<Wheel, Wheel>, IWheel
{
    // The slot the server is asked for when cheats are allowed; -1 for none.
    public int Cheat = -1;

    [SerializeField] private Button _wheelButton;
    // One per slot, in slot order.
    [SerializeField] private WheelSegmentView[] _segments;
    // Named by the economy's icon ids.
    [SerializeField] private Sprite[] _icons;
    [SerializeField] private float _spinSpeed = 1080f;
    [SerializeField] private float _minSpinTime = 1.5f;

    private Coroutine _spin;
    private SpinWheelResponse _result, _lastResult;
    private int _shieldsBeforeSpin;

    public event Action<WheelSegmentEconomy> OnFinishSpin;
    public event Action<WheelSegmentEconomy> OnResultFxStarted;
    public event Action<bool> OnSpinStarterd;

    public bool AddedShield { get; private set; }
    public Button WheelButton => _wheelButton;

    public override void Init()
    {
    }

    public void ShowEconomy()
    {
        WheelEconomy economy = JellyServiceLocator.WheelSegmentEconomyManager.GetLatestWheelEconomy();
        for (var slot = 0; slot < _segments.Length; slot++)
        {
            WheelSegmentEconomy slotEconomy = economy.GetEconomyForSlot(slot);
            _segments[slot].SetIcon(Array.Find(_icons, icon => icon.name == slotEconomy.IconId));
            if (slotEconomy.Text == null)
            {
                _segments[slot].SetNumericText(slotEconomy.Amount.ToString("N0"));
            }
            else
            {
                _segments[slot].SetAlphabeticText(slotEconomy.Text);
            }
        }
    }

    public void StartNormalSpin()
    {
        StartSpin(_minSpinTime);
    }

    public void StartFastSpin(float minSpinTimeSecs)
    {
        StartSpin(minSpinTimeSecs);
    }

    // Null stops the wheel where it is, with no result.
    public void ReceiveResult(SpinWheelResponse response)
    {
        if (response == null)
        {
            StopCoroutine(_spin);
            return;
        }

        // At the most shields a won shield adds none.
        AddedShield = response.PlayerState.Shields > _shieldsBeforeSpin;
        _result = _lastResult = response;
    }

    public void SetButtonVisibility(bool visible)
    {
        _wheelButton.gameObject.SetActive(visible);
    }

    public IEnumerator PlaySpinsResultAnimationFx(Action onComplete)
    {
        var animations = JellySingletonHolder<WheelAnimationManager, WheelAnimationManager>.Instance;
        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.WheelWinSpins);
        animations.ShowWheelAnimation(WheelAnimationType.Spins);
        while (animations.IsPlaying(WheelAnimationType.Spins))
        {
            yield return null;
        }

        onComplete.SafeInvoke();
    }

    // The cost is paid from the shown balance at once, before the server answers. A wheel the
    // button starts only once the answer is in (one the wheel has not received yet) shows that
    // answer's balance, which is paid already.
    private void StartSpin(float minSpinTime)
    {
        var gameManager = JellySingletonHolder<GameManager, GameManager>.Instance;
        if (_wheelButton.LastSpinResponse == _lastResult)
        {
            gameManager.Spins -= JellyServiceLocator.ButtonRingController.CurrentSpinCost;
        }

        JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(gameManager.Spins);
        _shieldsBeforeSpin = JellyServiceLocator.CkmClient.LatestPlayerImage.Shields;
        _result = null;
        _spin = StartCoroutine(Spin(minSpinTime));
        OnSpinStarterd.SafeInvoke(JellyServiceLocator.AutoSpinController.IsAutoSpinRunning);
    }

    private IEnumerator Spin(float minSpinTime)
    {
        for (var time = 0f; _result == null || time < minSpinTime; time += Time.deltaTime)
        {
            transform.Rotate(Vector3.forward, -_spinSpeed * Time.deltaTime);
            yield return null;
        }

        // Slows down over one more turn and the way to the slot. An ease-out starts at three times
        // its mean speed, so this stop time starts it at the spin speed.
        float slotAngle = _result.SlotId * 360f / _segments.Length;
        float start = transform.localEulerAngles.z;
        float distance = (start - slotAngle + 360f) % 360f + 360f;
        float stopTime = 3f * distance / _spinSpeed;
        for (var time = 0f; time < stopTime; time += Time.deltaTime)
        {
            float left = 1f - time / stopTime;
            transform.localEulerAngles = new Vector3(0f, 0f, start - distance * (1f - left * left * left));
            yield return null;
        }

        transform.localEulerAngles = new Vector3(0f, 0f, slotAngle);
        WheelSegmentEconomy economy = JellyServiceLocator.WheelSegmentEconomyManager.GetLatestWheelEconomy().GetEconomyForSlot(_result.SlotId);
        OnResultFxStarted.SafeInvoke(economy);
        if (economy.EconomyType == WheelEconomyType.Spins)
        {
            yield return PlaySpinsResultAnimationFx(null);
        }

        // A won shield flies to the top bar's counter, which then shows the player's shields.
        if (economy.EconomyType == WheelEconomyType.Shield)
        {
            ShieldAnimation shield = JellySingletonHolder<IWheelAnimationManager, WheelAnimationManager>.Instance.Shield;
            yield return StartCoroutine(shield.Play());
            while (shield.IsPlaying())
            {
                yield return null;
            }

            JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateShields(_result.PlayerState.Shields, AddedShield);
        }

        if (economy.EconomyType == WheelEconomyType.Cash)
        {
            JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(_result.PlayerState.Cash, true);
        }

        JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(_result.PlayerState.Spins);
        OnFinishSpin.SafeInvoke(economy);
    }
}
