using System.Linq;

/// <summary>
/// Holds the player's island, kept on the player's latest island image, and the island that is
/// attacked.
/// </summary>
public class IslandManager : JellySingleton<IslandManager, IslandManager>
{
    public Island AttackIsland;
    public Island PlayerIsland;
    public int MaxIslandLevel = 10;
    public int MaxItemLevel = 5;

    // The last island is built up to the top level of every item.
    public bool DidFinishMaxIsland
    {
        get
        {
            IslandData island = PlayerIsland.IslandObject;
            return island != null && island.Level >= MaxIslandLevel && island.Items.Values.All(item => item.Level >= MaxItemLevel);
        }
    }

    public override void Init()
    {
    }

    private void Start()
    {
        JellyServiceLocator.CkmClient.OnPlayerStateChanged -= OnPlayerStateChanged;
        JellyServiceLocator.CkmClient.OnPlayerStateChanged += OnPlayerStateChanged;
        OnPlayerStateChanged(null);
    }

    private void OnPlayerStateChanged(Player player)
    {
        IslandData island = JellyServiceLocator.CkmClient.LatestPlayerIslandImage;
        if (island != null && island != PlayerIsland.IslandObject)
        {
            StartCoroutine(PlayerIsland.SetItems(island, null));
        }
    }

    protected override void OnDestroy()
    {
        JellyServiceLocator.CkmClient.OnPlayerStateChanged -= OnPlayerStateChanged;
        base.OnDestroy();
    }
}
