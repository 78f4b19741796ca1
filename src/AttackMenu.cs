using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The attack screen's menu: the target's name and the players to take revenge on.
/// </summary>
public class AttackMenu : JellySingleton<AttackMenu, AttackMenu>
{
    [SerializeField] private Text _targetName;
    [SerializeField] private Text[] _revengeNames;

    public override void Init()
    {
    }

    // The target's place in the list is what a revenge attack on it names.
    public void UpdateRevengeList(SimplePlayer target, List<SimplePlayer> revengeList)
    {
        JellyServiceLocator.OtherPlayerIslandManager.RevengeIndex = revengeList.IndexOf(target);
        for (int i = 0; i < _revengeNames.Length; i++)
        {
            bool hasPlayer = i < revengeList.Count;
            _revengeNames[i].gameObject.SetActive(hasPlayer);
            if (hasPlayer)
            {
                _revengeNames[i].text = revengeList[i].Name;
            }
        }
    }

    public void ShowTarget(SimplePlayer target)
    {
        _targetName.text = target.Name;
    }
}
