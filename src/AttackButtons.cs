using System.Collections;
using UnityEngine;

/// <summary>
/// The buttons the player picks the attacked item with; each button's click calls
/// OnAttackButtonClicked with its item.
/// </summary>
public class AttackButtons : JellySingleton<AttackButtons, AttackButtons>
{
    public float ShowDelay = 0.1f;
    [SerializeField] private GameObject[] _buttons;

    public override void Init()
    {
    }

    // Shown one after another, hidden all at once so that no second tap gets through.
    public IEnumerator SetAttackButtonsVisibility(bool visible)
    {
        foreach (GameObject button in _buttons)
        {
            button.SetActive(visible);
            if (visible)
            {
                yield return new WaitForSeconds(ShowDelay);
            }
        }
    }

    public void OnAttackButtonClicked(IslandItemType item)
    {
        StartCoroutine(AttackManager.Instance.Attack(item));
    }
}
