// Stand-in for the ex2D engine plug-in's exSpriteFont (global class): a text holder that draws
// nothing. Commit is when ex2D rebuilds the shown text; here it keeps it as committedText.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
    [SerializeField]
    private string _text;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public string committedText { get; private set; }

    public void Commit()
    {
        committedText = _text;
    }
}
