using System.Collections.Generic;
using System.Linq;
using AnalyticsStandIn;
using FacebookStandIn;
using GameServerStandIn;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Assets.Scripts.GUI.Popups;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AttackTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so GameScene.Reset runs before each one.
    /// </summary>
    public AttackTests()
    {
        GameScene.Reset();
    }

    private static ActionPopupManager Popups => GameScene.Get<ActionPopupManager>();

    private static AbstractActionPopup Popup => Popups.GetField<AbstractActionPopup>("_currPopup");

    /// <summary>
    /// Gives null instead of throwing when no popup is up, so loops can poll it every frame and
    /// compare it with earlier text.
    /// </summary>
    private static string PopupText => Popup == null ? null : Popup.GetField<TextMeshProUGUI>("_messageText").text;

    private static GameObject[] Targets => GameScene.Get<AttackButtons>().GetField<GameObject[]>("_buttons");

    /// <summary>
    /// All is true on an empty array, so this relies on the scene having buttons; Load hides them
    /// all first, so it turns true only once the game shows every one.
    /// </summary>
    private static bool TargetsShown => Targets.All(button => button.activeSelf);

    /// <summary>
    /// Both parts are needed: the state switches to Wheel before the transition ends, and input
    /// modes are checked only after it ends.
    /// </summary>
    private static bool AtWheel => TransitionManager.Instance.CurrentState == TransitionManager.TransitionState.Wheel && !TransitionManager.Instance.IsTransitioning;

    // The server keeps only the named victim, so every spin is an attack on it; the scene's attack
    // buttons start hidden.
    private static void Load(string victim, bool stored = false)
    {
        GameServer.Current.CheatSlot = 1;
        GameServer.Current.Others.RemoveAll(account => account.Name != victim);
        // The spin is made before Boot, so it is already on the server when the scene logs in;
        // this is the stored attack that the stored-attack tests expect to resume.
        if (stored)
        {
            GameServer.Current.SpinWheel(SpinType.Normal, -1);
        }

        GameScene.Boot();
        GameScene.Load();
        // Without this the buttons could already be active after loading, and TargetsShown would
        // pass before the attack screen opens.
        foreach (GameObject target in Targets)
        {
            target.SetActive(false);
        }
    }

    private static void Fire(IslandItemType item)
    {
        GameScene.Get<AttackButtons>().OnAttackButtonClicked(item);
        // Waits for either outcome: a result popup after a hit, or the targets shown again after a
        // failed shot (see AFailedShotShowsTheTargetsAgain).
        GameScene.StepUntil(() => Popup != null || TargetsShown);
    }

    [Fact]
    public void AnAttackSpinHitsTheTappedItemAndClosingTheResultReturnsToTheWheel()
    {
        Load("Mary Read");

        GameScene.TouchButton();
        GameScene.StepUntil(() => TargetsShown);

        Assert.Equal(TransitionManager.TransitionState.Attack, TransitionManager.Instance.CurrentState);
        // The cannon must play Show and then Load, in that order, before any shot.
        Assert.Equal(new[] { "Show", "Load" }, GameScene.Get<CannonAnimations>().GetComponent<Animation>().PlayedClips);
        Assert.Equal("Mary Read", GameScene.Get<AttackMenu>().GetField<Text>("_targetName").text);
        Assert.False(GameScene.Get<Button>().gameObject.activeSelf);
        Assert.Equal(InputMode.GuiOnly, JellyServiceLocator.InputManager.CurrentInputMode);

        Fire(IslandItemType.Ships);

        // The double space before the color tag is part of the produced text; the assertion
        // compares the whole string exactly.
        Assert.Equal("You damaged <color=#00FFFF>Mary Read</color>'s Ship, and won  <color=yellow>$100,000</color>", PopupText);
        Assert.Equal("AttackRandom", GameServer.Current.Requests.Last().Name);
        Assert.True(GameServer.Current.Others[0].Island.Items[IslandItemType.Ships].IsDamaged);
        Assert.Equal("110,000", GameScene.Get<GUIManager>().GetField<Text>("_cashText").text);
        Assert.Equal("Fire", GameScene.Get<CannonAnimations>().GetComponent<Animation>().PlayedClips.Last());

        Popup.Hide();
        GameScene.StepUntil(() => AtWheel);

        Assert.True(GameScene.Get<Button>().gameObject.activeSelf);
        Assert.Equal(InputMode.All, JellyServiceLocator.InputManager.CurrentInputMode);
        // Checked over the whole log, so an error logged at any point in the attack fails the
        // test, even one that did not stop the flow.
        Assert.DoesNotContain(GameScene.Log, line => line.StartsWith("Exception") || line.StartsWith("Error"));
    }

    // A stored attack goes on after login; the friend's shield blocks it, and bragging about it
    // hides the popup whether the post goes through or not.
    [Theory]
    [InlineData(null)]
    [InlineData("offline")]
    public void AStoredAttackOnAShieldedFriendIsBlockedAndBraggedAbout(string postFailure)
    {
        Load("Anne Bonny", stored: true);
        // Runs once with null and once with "offline", so both a successful and a failing post
        // must still end back at the wheel.
        Facebook.PostFailure = postFailure;
        DoubleHitPowerup doubleHit = (DoubleHitPowerup)JellyServiceLocator.PowerupManager.GetPowerUp(PowerupType.DoubleHit);
        // Keeps the powerup active through the attack; the x2 text below depends on it, and it
        // must be inactive once back at the wheel.
        doubleHit.Activate(60f);

        GameScene.StepUntil(() => TargetsShown);
        Fire(IslandItemType.Animals);

        Assert.Equal("<color=#00FFFF>Anne Bonny</color> blocked your attack, you get  <color=yellow>$33,333</color>", PopupText);
        Assert.Equal(("AttackFriend", "key-anne"), (GameServer.Current.Requests.Last().Name, (string)GameServer.Current.Requests.Last().Args[0]));
        // The friend's shield is used up by the blocked attack.
        Assert.Equal(0, GameServer.Current.Others[0].Shields);
        Assert.Equal("x2", GameScene.Get<PowerupFxManager>().GetField<TextMeshProUGUI>("_multiplierText").text);
        Assert.True((bool)AnalyticsEndpoint.Analytics.Events.Last(e => e.Name == "attack_ended").Fields["forced_after_disconnection"]);
        // The stored attack is cleared once it has run, so it cannot run again.
        Assert.Null(LoginResponseContainer.LoginResponse.StoredAttackOrSteal);

        ((ButtonActionPopup)Popup).OnBragClicked();
        GameScene.StepUntil(() => AtWheel);

        Assert.Equal(("1002", "Your shield blocked my attack this time. I'll be back!"), (Facebook.Posts.Last().To, Facebook.Posts.Last().Message));
        Assert.False(doubleHit.IsActive);
    }

    // On the island that opens the button ring, the ring's tutorial waits for the stored attack
    // to end and starts back at the wheel.
    [Fact]
    public void BackAtTheWheelFromAStoredAttackTheSpecialWheelTutorialStarts()
    {
        // Puts the unlock level for the special wheels at the player's island, so the tutorial
        // starts when the player returns to the wheel.
        GameServer.Current.WheelsData.SpecialWheelsIslandlevel = 1;
        Load("Mary Read", stored: true);
        GameScene.StepUntil(() => TargetsShown);
        Fire(IslandItemType.Ships);
        // Input stays GUI-only while the result popup shows; after the return it becomes None
        // while the tutorial animation plays.
        Assert.Equal(InputMode.GuiOnly, JellyServiceLocator.InputManager.CurrentInputMode);

        Popup.Hide();
        GameScene.StepUntil(() => AtWheel);

        Assert.Equal(InputMode.None, JellyServiceLocator.InputManager.CurrentInputMode);
        Assert.True(WheelAnimationManager.Instance.IsPlaying(WheelAnimationType.Spins));
    }

    // A lost connection or a victim whose island changed since the spin shows the targets again;
    // the next tap hits.
    [Theory]
    [InlineData(false, "$100,000")]
    [InlineData(true, "$200,000")]
    public void AFailedShotShowsTheTargetsAgain(bool islandChanged, string gold)
    {
        Load("Mary Read");
        GameScene.TouchButton();
        GameScene.StepUntil(() => TargetsShown);
        // With islandChanged false, the server drops the connection and the island keeps level 1.
        // With it true, the connection works but the victim's island is replaced by a level 2 one
        // after the spin.
        GameServer.Current.ConnectionFailure = !islandChanged;
        // Example true case: the shot finds level 2, the scene reloads the attack island at level
        // 2 and shows AttackIslandChanged, and the next shot wins $200,000. In the false case no
        // text popup shows, and the retry wins $100,000.
        GameServer.Current.Others[0].Island = GameServer.NewIsland(islandChanged ? 2 : 1);

        Fire(IslandItemType.Ships);

        Assert.Null(Popup);
        Assert.Equal(islandChanged ? 2 : 1, IslandManager.Instance.AttackIsland.IslandObject.Level);
        Assert.Equal(islandChanged ? PirateKingStrings.SimpleTextPopup.AttackIslandChanged : null, GameScene.Get<GUIManager>().SimpleTextPopup.GetField<Text>("_text").text);
        // Needed for the false case; otherwise the second shot would fail again.
        GameServer.Current.ConnectionFailure = false;
        Fire(IslandItemType.Ships);
        Assert.EndsWith(gold + "</color>", PopupText);
    }

    // Back at the wheel the button goes on spinning where auto-spin was running.
    [Fact]
    public void AutoSpinSpinsAgainAfterTheAttack()
    {
        // Lets auto-spin run from island level 1 and skips its tutorial popup, which would
        // otherwise block the next spin.
        GameServer.Current.Variables.auto_spin_min_island_level = 1;
        GameServer.Current.Variables.auto_spin_show_tutorial_popup = false;
        Load("Mary Read");
        GameScene.TouchButton();
        GameScene.StepUntil(() => TargetsShown);
        Fire(IslandItemType.Ships);

        Popup.Hide();
        GameScene.StepUntil(() => AtWheel);
        // The next spin starts only after a short time at the wheel, so this extra step lets it
        // begin.
        GameScene.Step(0.1f);

        Assert.True(JellyServiceLocator.AutoSpinController.IsAutoSpinRunning);
        // One spin led to the attack and the second is the auto-spin after returning.
        Assert.Equal(2, GameServer.Current.Requests.Count(request => request.Name == "SpinWheel"));
    }

    // One popup at a time: the others wait and show in order as each closes; a timed one hides
    // itself.
    [Fact]
    public void ActionPopupsQueueAndReplayInOrder()
    {
        GameScene.Boot();
        GameScene.Load();
        List<string> shown = new List<string>();
        List<string> closed = new List<string>();
        // Uses the friend at index 1 of the login response as the one who caught the steal.
        SimplePlayer anne = LoginResponseContainer.LoginResponse.Friends[1];

        Popups.ShowRobbedBy("Calico Jack", 5000, 1f, () => closed.Add("robbed"));
        Popups.ShowAttackedBy("Blackbeard", new AttackNewsData { Type = AttackType.Revenge, Result = AttackResult.DestroyedItem, AttackedItem = IslandItemType.Ships }, 1f, ActionPopupManager.ActionQueue.ActionQueueType.AttackedBy, () => closed.Add("attacked"));
        Popups.ShowSteal(anne, 25000, true, ActionPopupManager.ActionQueue.ActionQueueType.Steal);
        // Records the text only when it changes, so each popup appears once in order, however many
        // frames it stays on screen.
        for (int frame = 0; frame < 300; frame++)
        {
            if (PopupText != null && PopupText != shown.LastOrDefault())
            {
                shown.Add(PopupText);
            }

            GameScene.Step(GameScene.Frame);
        }

        Assert.Equal(new[]
        {
            "<color=#00FFFF>Calico Jack</color> just stole <color=yellow>$5,000</color> from you!",
            "<color=#00FFFF>Blackbeard</color> just revenged you and <color=red>destroyed</color> your Ship!",
            "<color=#00FFFF>Anne Bonny</color> caught you stealing, but you got away with <color=yellow>$25,000</color>!"
        }, shown);
        // The steal popup was given no close callback, so only the two timed ones report closing.
        Assert.Equal(new[] { "robbed", "attacked" }, closed);
        // The steal popup has no duration, so it is still shown after the loop, with its brag
        // button on.
        Assert.True(Popup.GetField<GameObject>("_bragButton").activeSelf);
    }

    // A friend request made while a popup shows waits for it; a close callback that shows the next
    // popup keeps that popup's own callback.
    [Fact]
    public void ARequestWaitsForTheShownPopupAndACloseCallbackMayShowTheNext()
    {
        GameScene.Boot();
        GameScene.Load();
        List<string> closed = new List<string>();

        // The first popup's close callback shows a second robbed popup, which comes with its own
        // callback.
        Popups.ShowRobbedBy("Calico Jack", 5000, 1f, () => Popups.ShowRobbedBy("Mary Read", 700, 1f, () => closed.Add("second")));
        Popups.ShowFriendRequestSent();
        Assert.Equal("<color=#00FFFF>Calico Jack</color> just stole <color=yellow>$5,000</color> from you!", PopupText);

        // The popup shown by the close callback must appear before the friend request that was
        // queued earlier.
        GameScene.StepUntil(() => Popup is IconActionPopup && PopupText.Contains("Mary Read"));
        GameScene.StepUntil(() => Popup is FriendRequestSentPopup);
        // The second popup's own callback ran exactly once, after that popup closed.
        Assert.Equal(new[] { "second" }, closed);
        GameScene.StepUntil(() => Popup == null);
    }

    // The back key hides a popup but leaves the finished-island notice, which a new popup replaces.
    [Fact]
    public void TheBackKeyHidesAPopupButNotTheFinishedIslandNotice()
    {
        GameScene.Boot();
        GameScene.Load();
        // A duration of 0 is used; the popup then stays until the back key hides it.
        Popups.ShowRobbedBy("Calico Jack", 5000, 0f);
        GameScene.Step(1f);

        Input.SetKeyDown(KeyCode.Escape);
        GameScene.Step(1f);
        Assert.Null(Popup);

        // ShowFinishedLastIsland is a coroutine, so it needs to be started on the manager and
        // given time to show.
        Popups.StartCoroutine(Popups.ShowFinishedLastIsland());
        GameScene.Step(1f);
        Input.SetKeyDown(KeyCode.Escape);
        GameScene.Step(1f);
        // Escape leaves the finished-island notice on screen.
        Assert.Equal("<color=yellow>NEW</color> islands are coming soon!", PopupText);

        // A new popup replaces the notice within the next two seconds.
        Popups.ShowRobbedBy("Mary Read", 700, 0f);
        GameScene.Step(2f);
        Assert.Equal("<color=#00FFFF>Mary Read</color> just stole <color=yellow>$700</color> from you!", PopupText);
    }

    // The won amount runs 600, 1200, 800, 1000 for 1000, then the text bumps its scale.
    [Fact]
    public void TheAttackDoneCountUpEndsOnTheWonAmount()
    {
        GameScene.Boot();
        GameScene.Load();
        // Works on a new copy of the popup prefab, so the scene's own popup is left untouched.
        AttackDoneActionPopup popup = Object.Instantiate(Popups.GetField<AttackDoneActionPopup>("_attackDoneActionPopup"));
        TextMeshProUGUI prize = popup.GetField<TextMeshProUGUI>("_wonPrizeTextText");
        List<int> values = new List<int>();
        float largestScale = 1f;

        popup.SetAttackData("You damaged Mary Read's", "Ship", 1000);
        for (int frame = 0; frame < 150; frame++)
        {
            // int.Parse with its default style rejects group separators, so the prize text has to
            // be a plain number after the dollar sign, such as $1200.
            int value = int.Parse(prize.text.TrimStart('$'));
            if (values.Count == 0 || values.Last() != value)
            {
                values.Add(value);
            }

            largestScale = Mathf.Max(largestScale, prize.transform.localScale.x);
            GameScene.Step(GameScene.Frame);
        }

        // Keeps the first value, the last value, and each value where the direction of change
        // flips. Neighbours differ because repeated values were dropped, so the product is
        // negative only at a peak or dip. Example: 1200 has a rise before it and a fall after it,
        // so it is kept.
        int[] turns = values.Where((value, i) => i == 0 || i == values.Count - 1 || (value - values[i - 1]) * (values[i + 1] - value) < 0).ToArray();
        Assert.Equal(new[] { 600, 1200, 800, 1000 }, turns);
        // The text must grow to about 1.2 times its width at some frame and return to exactly 1 by
        // the end.
        Assert.Equal(1.2f, largestScale, 2);
        Assert.Equal(1f, prize.transform.localScale.x);
    }
}
