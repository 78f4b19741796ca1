using PirateKings.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a player's name and pirate avatar picture.
/// </summary>
public class PlayerAvatar : MonoBehaviour
{
    public Text Name;
    public SpriteRenderer Picture;

    public void SetProfile(SimplePlayer player)
    {
        Name.text = player.Name;
        ProfileImageHelper.GetPlayerAvatar(player.PirateAvatar, sprite => Picture.sprite = sprite);
    }
}
