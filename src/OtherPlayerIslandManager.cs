using System.Collections;

/// <summary>
/// Keeps the other player whose island is shown for an attack, and that island's loading state.
/// </summary>
public class OtherPlayerIslandManager
{
    // Set once the camera has arrived at the island view.
    public bool DidReachIslandView { get; set; }
    public bool ViewIslandLoaded { get; set; }
    public SimplePlayer CurrentPlayer { get; set; }
    public IslandData RandomIsland { get; set; }
    // The current player's place in the revenge list (-1 when not there): AttackRevenge names it.
    public int RevengeIndex { get; set; }

    // Readies the attack island for the next player: in attack mode or back to viewing, with the
    // last player's avatar taken off it.
    public IEnumerator ChangeIslandState(bool isAttack, bool hideAvatar)
    {
        Island island = IslandManager.Instance.AttackIsland;
        island.Type = isAttack ? Island.IslandType.AttackIsland : Island.IslandType.ViewIsland;
        if (hideAvatar)
        {
            island.HideAvatar();
        }
        yield break;
    }

    // Makes the target current and loads its island, then shows the attack buttons again if asked.
    public IEnumerator ChooseNewTargetCoroutine(SimplePlayer target, int revengeIndex, bool showAttackButtons, IslandData updatedIsland)
    {
        CurrentPlayer = target;
        RevengeIndex = revengeIndex;
        RandomIsland = updatedIsland;
        ViewIslandLoaded = false;
        AttackManager.Instance.SetNewTarget(target);
        yield return IslandManager.Instance.AttackIsland.SetItems(updatedIsland, OnLoadedIslandItems);
        if (showAttackButtons)
        {
            yield return AttackButtons.Instance.SetAttackButtonsVisibility(true);
        }
    }

    public void OnLoadedIslandItems()
    {
        ViewIslandLoaded = true;
    }
}
