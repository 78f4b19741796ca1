using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short text message that shows for DisplayTime and then hides itself.
/// </summary>
public class SimpleTextPopup : MonoBehaviour
{
    public float DisplayTime = 2f;
    [SerializeField] private Text _text;

    public IEnumerator Show(MessageTextType type)
    {
        _text.text = type == MessageTextType.ServerError
            ? PirateKingStrings.SimpleTextPopup.ServerError
            : PirateKingStrings.SimpleTextPopup.AttackIslandChanged;
        gameObject.SetActive(true);
        yield return new WaitForSeconds(DisplayTime);
        gameObject.SetActive(false);
    }

    public enum MessageTextType
    {
        ServerError,
        AttackIslandChanged
    }
}
