/*
 * Shows one in-game action popup at a time: attack, steal, attacked-by, robbed-by, friend request,
 * RvSteal, and the finished-last-island notice. A request that arrives while a popup is up is
 * queued. Each Show method either enqueues its arguments as an ActionQueue or builds a popup
 * through CreateActionPopup, sets its text, stores the close callback and starts Show. A popup's
 * Closed event goes through OnPopupClosed to OnHideComplete, which fires the callback, clears
 * modal input and replays the next queued request; with an empty queue it may reopen the
 * finished-island notice. That notice ignores back presses, and any new request hides it to make
 * room.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools;
using JellyTools.Logs;
using UnityEngine;
using UnityEngine.UI;
using PirateKings.Managers.Helpers;

#endregion

public class ActionPopupManager : JellySingleton<ActionPopupManager, ActionPopupManager>
{
	/// <summary>
	/// Rich-text colors: cyan for player names, yellow for money and the damaged word, red for the
	/// destroyed word.
	/// </summary>
	private const string COLOR_CYAN = "#00FFFF";
	private const string COLOR_YELLOW = "yellow";
	private const string COLOR_RED = "red";

	/// <summary>
	/// The single live popup. It is non-null exactly while Visible is true, set by
	/// CreateActionPopup and cleared by OnPopupClosed.
	/// </summary>
	private AbstractActionPopup _currPopup;
	/// <summary>
	/// Close callback of the shown popup; OnHideComplete fires it at most once.
	/// </summary>
	private Action _onPopupClosed;
	private bool _initialized;
	/// <summary>
	/// These three fields record the last steal or attack result, so a later Brag call posts about
	/// it.
	/// </summary>
	private BragManager.BragType _currentBragType;
	private SimplePlayer _currentPlayer;
	private string _bragParameter;
	/// <summary>
	/// True from ShowFinishedLastIsland until the next OnHideComplete. While it is set, back
	/// presses are ignored and any new request hides the popup.
	/// </summary>
	private bool _isFinishedIslandVisible;
	/// <summary>
	/// Prefabs cloned by CreateActionPopup; every shown popup is a fresh instance.
	/// </summary>
	[SerializeField] private IconActionPopup _iconActionPopupPrefab;
	[SerializeField] private ButtonActionPopup _buttonActionPopupPrefab;
	[SerializeField] private PirateKings.Assets.Scripts.GUI.Popups.AttackDoneActionPopup _attackDoneActionPopup;
	[SerializeField] private FinishedIslandActionPopup _finishedIlIslandActionPopupPrefab;
	[SerializeField] private RvStealPopup _rvStealPopupPrefab;
	[SerializeField] private PirateKings.Assets.Scripts.GUI.Popups.FriendRequestSentPopup _friendRequestSentPrefab;

	/// <summary>
	/// A deferred Show call. The type picks the method replayed in OnHideComplete, and parameters
	/// holds its boxed arguments, whose order must match the index casts there; for example, Steal
	/// holds player, amount, interrupted and callback at 0 to 3.
	/// </summary>
	public class ActionQueue
	{
		public enum ActionQueueType {Attack, AttackedBy, AttackBlocked, Steal, StolenBy, FriendRequestSent, RvSteal}

		public object[] parameters;
		public ActionQueueType type;

		public ActionQueue(ActionQueueType type, params object[] parameters)
		{
			this.type = type;
			this.parameters = parameters;
		}
	}

	/// <summary>
	/// FIFO of requests that arrived while a popup was visible; one is replayed per close.
	/// </summary>
	private readonly Queue<ActionQueue> _queuedMessages = new Queue<ActionQueue>();

	/// <summary>
	/// The localized word, lower-cased and wrapped in a yellow tag, used in attacked-by messages;
	/// Destroyed does the same in red.
	/// </summary>
	private static string Damaged
	{
		get { return ColorizeText(PirateKingStrings.SimpleWords.Damaged.ToLowerInvariant(), COLOR_YELLOW); }
	}

	private static string Destroyed
	{
		get { return ColorizeText(PirateKingStrings.SimpleWords.Destroyed.ToLowerInvariant(), COLOR_RED); }
	}
	/// <summary>
	/// Added to every timed auto-hide delay in Show; public so it can be tuned on the component.
	/// </summary>
	public float SlideTime = .75f;

	public bool Visible
	{
		get { return _currPopup != null; }
	}

	/// <summary>
	/// Subscribes the back-press handler. The flag stops a second Init from adding a duplicate
	/// handler, and OnDestroy removes it again.
	/// </summary>
	public override void Init()
	{
		if (_initialized)
		{
			return;
		}
		JellyServiceLocator.AndroidInput.OnCloseMenu += GotCloseEvent;
		_initialized = true;
	}

	/// <summary>
	/// Back-press handler. It returns true after hiding the current popup, and returns false with
	/// nothing shown or while the finished-island popup is up, leaving that popup in place.
	/// </summary>
	private bool GotCloseEvent()
	{
		if (!Visible || _isFinishedIslandVisible)
		{
			return false;
		}

		Hide();
		return true;
	}

	/// <summary>
	/// Runs after every close: the stored callback is cleared, then fires once, so a popup it shows
	/// keeps its own callback.
	/// </summary>
	private void OnHideComplete()
	{
		_isFinishedIslandVisible = false;
		if (_onPopupClosed != null)
		{
			Action onPopupClosed = _onPopupClosed;
			_onPopupClosed = null;
			onPopupClosed();
		}

		// Modal input is released on every close, before any queued popup is rebuilt.
		JellyServiceLocator.InputManager.ClearModal();

		// Only one queued request is replayed per close, and its own close drains the next. Unless
		// the callback above has just shown a popup, _currPopup is null here, so the replayed call
		// passes its Visible check instead of re-queuing.
		if (_queuedMessages.Count > 0)
		{
			var queue = _queuedMessages.Dequeue();
			var parameters = queue.parameters;
			switch (queue.type)
			{
				case ActionQueue.ActionQueueType.Attack:
					// Casts follow the enqueue order in ShowAttack: player, item, destroyed, cash,
					// re-damaged, callback. queue.type fills the actionType slot.
					ShowAttack(parameters[0] as SimplePlayer, parameters[1] as string, (bool)parameters[2], (int)parameters[3], queue.type, (bool)parameters[4], parameters[5] as Action);
					break;
				case ActionQueue.ActionQueueType.AttackedBy:
					ShowAttackedBy(parameters[0] as string, parameters[1] as AttackNewsData, (float)parameters[2], queue.type, parameters[3] as Action);
					break;
				case ActionQueue.ActionQueueType.AttackBlocked:
					ShowAttackBlocked(parameters[0] as SimplePlayer, (int)parameters[1], queue.type, parameters[2] as Action);
					break;
				case ActionQueue.ActionQueueType.Steal:
					ShowSteal(parameters[0] as SimplePlayer, (int)parameters[1], (bool)parameters[2], queue.type, parameters[3] as Action);
					break;
				case ActionQueue.ActionQueueType.StolenBy:
					ShowRobbedBy(parameters[0] as string, (int)parameters[1], (float)parameters[2], parameters[3] as Action);
					break;
				case ActionQueue.ActionQueueType.FriendRequestSent:
					ShowFriendRequestSent();
					break;
				case ActionQueue.ActionQueueType.RvSteal:
					ShowRvSteal();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		else
		{
			// With nothing queued, the finished-island notice comes back if the conditions in
			// ReopenFinishedLastIsland allow it.
			ReopenFinishedLastIsland();
		}
	}

	/// <summary>
	/// Wraps text in a Unity rich-text color tag; for example ("abc", "#00FFFF") gives
	/// &lt;color=#00FFFF&gt;abc&lt;/color&gt;.
	/// </summary>
	private static string ColorizeText(string textToColor, string colorName)
	{
		string coloredText = "<color=" + colorName + ">" + textToColor + "</color>";
		return coloredText;
	}

	/// <summary>
	/// Formats whole dollars with the current culture's group separators (12345 becomes $12,345
	/// under en-US), then colors it yellow unless another color is passed.
	/// </summary>
	private static string ColorizeMoneyText(int moneyAmount, string moneyColor = COLOR_YELLOW)
	{
		var moneyAmountString = string.Format("${0:N0}", moneyAmount);
		var colorizedText = ColorizeText(moneyAmountString, moneyColor);
		return colorizedText;
	}

	/// <summary>
	/// A positive time replaces any pending auto-hide with one after time plus SlideTime, e.g. 3
	/// seconds plus 0.75 gives 3.75; zero cancels it so a button popup stays until dismissed.
	/// </summary>
	private IEnumerator Show(float time = 0)
	{
		_currPopup.Show();
		if (time > 0)
		{
			CancelInvoke("Hide");
			Invoke("Hide", time + SlideTime);
		}
		else
		{
			CancelInvoke("Hide");
		}
		// Because of yield break, the whole body runs inside the StartCoroutine call, before that
		// call returns.
		yield break;
	}

	/// <summary>
	/// Prepares a button popup for an attack result. It activates the manager, hides the side menu
	/// and slides in the top-right menu. It uses share mode when the login variables enable sharing
	/// outside the web build; otherwise it passes withBrag to SetButtons.
	/// </summary>
	private ButtonActionPopup ShowAttackDoneBlockingMessage(bool withBrag = false)
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		GUIManager.Instance.HideSideMenu();
		if (!GUIManager.Instance.TopRightMenuSlider.IsVisible)
		{
			GUIManager.Instance.TopRightMenuSlider.SlideIn();
		}
		var shareGameEnabled = LoginResponseContainer.LoginResponse.Variables.share_game_enabled;
		var shouldShowShareOption = shareGameEnabled && !RuntimePlatformHelper.IsWeb;
		var actionPopup = (ButtonActionPopup)CreateActionPopup(ActionPopupType.Button);
		if (shouldShowShareOption)
		{
			// Reads _currentBragType, which every caller sets just before this call.
			actionPopup.SwitchToShareAttackMode(_currentBragType);
		}
		else
		{
			actionPopup.SetButtons(withBrag);
		}
		return actionPopup;
	}

	/// <summary>
	/// Performs the same steps as ShowAttackDoneBlockingMessage for steal results; share mode reads
	/// the Steal brag type set by ShowSteal.
	/// </summary>
	private ButtonActionPopup ShowStealBlockingMessage(bool withBrag = false)
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		GUIManager.Instance.HideSideMenu();
		if (!GUIManager.Instance.TopRightMenuSlider.IsVisible)
		{
			GUIManager.Instance.TopRightMenuSlider.SlideIn();
		}
		var shareGameEnabled = LoginResponseContainer.LoginResponse.Variables.share_game_enabled;
		var shouldShowShareOption = shareGameEnabled && !RuntimePlatformHelper.IsWeb;
		var actionPopup = (ButtonActionPopup)CreateActionPopup(ActionPopupType.Button);
		if (shouldShowShareOption)
		{
			actionPopup.SwitchToShareAttackMode(_currentBragType);
		}
		else
		{
			actionPopup.SetButtons(withBrag);
		}
		return actionPopup;
	}

	/// <summary>
	/// Shows a steal result, or queues it while a popup is up. Show runs with zero, so the popup
	/// stays until closed. withBrag is true only when the victim is in the friends list.
	/// </summary>
	public void ShowSteal(SimplePlayer player, int stolenAmount, bool interrupted, ActionPopupManager.ActionQueue.ActionQueueType actionType, Action callback = null)
	{
		if (Visible)
		{
			_queuedMessages.Enqueue(new ActionQueue(ActionQueue.ActionQueueType.Steal, player, stolenAmount, interrupted, callback));
			if (_isFinishedIslandVisible)
			{
				Hide();
			}
			return;
		}

		var moneyAmount = ColorizeMoneyText(stolenAmount, COLOR_YELLOW);
		var playerName = ColorizeText(player.Name, COLOR_CYAN);

		// interrupted picks the SomeoneFound text, with the name first, over YouStoleFrom, with
		// the amount first.
		var messageText = interrupted
			? string.Format(PirateKingStrings.ActionPopup.SomeoneFoundFormat, playerName, moneyAmount)
			: string.Format(PirateKingStrings.ActionPopup.YouStoleFromFormat, moneyAmount, playerName);

		// The brag uses the plain grouped amount (12,345 under en-US), not the colored text.
		_bragParameter = stolenAmount.ToString("N0");
		_currentPlayer = player;
		_currentBragType = BragManager.BragType.Steal;
		var actionPopup = ShowStealBlockingMessage(JellyServiceLocator.FriendsManager.Friends.Contains(player));

		actionPopup.SetMainText(messageText);
		_onPopupClosed = callback;
		StartCoroutine(Show());
	}

	/// <summary>
	/// Posts about the last shown result, so it needs a prior ShowSteal, ShowAttack or
	/// ShowAttackBlocked; _currentPlayer starts null. The initiated flag stays set until
	/// BragCallback.
	/// </summary>
	public void Brag()
	{
		BragManager.IsBraggingInitiated = true;
		BragManager.Brag(_currentPlayer.FBID.ToString(), _currentBragType, _bragParameter, BragCallback);
	}

	/// <summary>
	/// Clears the bragging flag, logs the outcome at trace level and closes the popup whether or
	/// not the post succeeded.
	/// </summary>
	private void BragCallback(bool didSucceed, string postId, string reason)
	{
		BragManager.IsBraggingInitiated = false;
		if (didSucceed)
		{
			JellyLog.Log("Brag posted successfully: {0}", LogLevelType.Trace, postId);
		}
		else
		{
			JellyLog.Log("Brag posting failed: {0}", LogLevelType.Trace, reason);
		}
		Hide();
	}

	/// <summary>
	/// Shows an attack result with no auto-hide. isReDamaged switches to the already-damaged
	/// phrasing, which names the item in the first half; the normal phrasing names it in the second
	/// half. Both end with the colored winnings.
	/// </summary>
	public void ShowAttack(SimplePlayer player, string attackedItem, bool isDestroyed, int wonCash, ActionPopupManager.ActionQueue.ActionQueueType actionType, bool isReDamaged, Action callback = null)
	{
		if (Visible)
		{
			_queuedMessages.Enqueue(new ActionQueue(ActionQueue.ActionQueueType.Attack, player, attackedItem, isDestroyed, wonCash, isReDamaged, callback));
			if (_isFinishedIslandVisible)
			{
				Hide();
			}
			return;
		}

		string firstMessage;
		string secondMessage;

		if (isReDamaged)
		{
			firstMessage = string.Format("{0}'s {1} was already", ColorizeText(player.Name, COLOR_CYAN), attackedItem);
			secondMessage = "damaged, you won ";
		}
		else
		{
			firstMessage = string.Format("You damaged {0}'s", ColorizeText(player.Name, COLOR_CYAN));
			secondMessage = string.Format("{0}, and won ", attackedItem);
		}
		// The brag type is Destroy or Damage depending on isDestroyed, and the parameter is the
		// lower-cased item name.
		_bragParameter = attackedItem.ToLower();
		_currentPlayer = player;
		_currentBragType = isDestroyed ? BragManager.BragType.Destroy : BragManager.BragType.Damage;
		var actionPopup = ShowAttackDoneBlockingMessage(JellyServiceLocator.FriendsManager.Friends.Contains(player));
		var mainMessage = string.Format("{0} {1} {2}", firstMessage, secondMessage, ColorizeMoneyText(wonCash, COLOR_YELLOW));
		actionPopup.SetMainText(mainMessage);

		_onPopupClosed = callback;
		StartCoroutine(Show());
	}

	/// <summary>
	/// A blocked attack still pays gainedGold; its brag is AttackShield with an empty parameter.
	/// </summary>
	public void ShowAttackBlocked(SimplePlayer player, int gainedGold, ActionPopupManager.ActionQueue.ActionQueueType actionType, Action callback = null)
	{
		if (Visible)
		{
			_queuedMessages.Enqueue(new ActionQueue(ActionQueue.ActionQueueType.AttackBlocked, player, gainedGold, callback));
			if (_isFinishedIslandVisible)
			{
				Hide();
			}
			return;
		}

		_bragParameter = string.Empty;
		_currentPlayer = player;
		_currentBragType = BragManager.BragType.AttackShield;
		var actionPopup = ShowAttackDoneBlockingMessage(JellyServiceLocator.FriendsManager.Friends.Contains(player));
		var firstText = string.Format("{0} blocked your", ColorizeText(player.Name, COLOR_CYAN));
		var secondText = "attack, you get ";
		var mainMessage = string.Format("{0} {1} {2}", firstText, secondText, ColorizeMoneyText(gainedGold, COLOR_YELLOW));
		actionPopup.SetMainText(mainMessage);

		_onPopupClosed = callback;
		StartCoroutine(Show());
	}

	public void ShowFriendRequestSent()
	{
		if (Visible)
		{
			_queuedMessages.Enqueue(new ActionQueue(ActionQueue.ActionQueueType.FriendRequestSent));
			if (_isFinishedIslandVisible)
			{
				Hide();
			}
			return;
		}

		CreateActionPopup(ActionPopupType.FriendRequestSent);
		// Auto-hides after 4 + SlideTime seconds, which is 4.75 with the default.
		StartCoroutine(Show(4));
	}

	public void ShowRvSteal()
	{
		if (Visible)
		{
			_queuedMessages.Enqueue(new ActionQueue(ActionQueue.ActionQueueType.RvSteal));
			if (_isFinishedIslandVisible)
			{
				Hide();
			}
			return;
		}

		// The popup is created now, so Visible turns true and later requests queue, but it only
		// appears a second later via ShowRvStealInternal.
		CreateActionPopup(ActionPopupType.RvSteal);
		StartCoroutine(ShowRvStealInternal());
	}

	/// <summary>
	/// Bypasses Show, so no auto-hide is scheduled and the popup stays until hidden.
	/// </summary>
	private IEnumerator ShowRvStealInternal()
	{
		yield return new WaitForSeconds(1);
		_currPopup.Show();
	}

	/// <summary>
	/// Hides the current popup only when it is an RvStealPopup; otherwise does nothing.
	/// </summary>
	public void HideRvSteal()
	{
		if (_currPopup is RvStealPopup)
		{
			_currPopup.Hide();
		}
	}

	/// <summary>
	/// Tells the player who attacked them, using the revenged verb for revenge attacks. Shield,
	/// DestroyedItem and DamagedItem each set text and icon; any other result leaves the text empty
	/// and the icon unset. A positive time hides the popup after time + SlideTime.
	/// </summary>
	public void ShowAttackedBy(string playerName, AttackNewsData attackNewsData, float time, ActionPopupManager.ActionQueue.ActionQueueType actionType, Action callback = null)
	{
		if (Visible)
		{
			_queuedMessages.Enqueue(new ActionQueue(ActionQueue.ActionQueueType.AttackedBy, playerName, attackNewsData, time, callback));
			if (_isFinishedIslandVisible)
			{
				Hide();
			}
			return;
		}

		var actionedString = attackNewsData.Type == AttackType.Revenge ? PirateKingStrings.SimpleWords.RevengedLowerCase : PirateKingStrings.SimpleWords.AttackedLowerCase;

		playerName = ColorizeText(playerName, COLOR_CYAN);

		var actionPopup = (IconActionPopup)CreateActionPopup(ActionPopupType.Icon);

		var messageText = string.Empty;
		switch (attackNewsData.Result)
		{
			case AttackResult.Shield:
				messageText = string.Format(PirateKingStrings.ActionPopup.AttackButShieldFormat, playerName, actionedString);
				actionPopup.SetIcon(IconActionPopup.ActionPopupIconType.Shiled);
				break;
			case AttackResult.DestroyedItem:
				messageText = string.Format(PirateKingStrings.ActionPopup.JustActionedYouFormat, playerName, actionedString, Destroyed,
					IslandItemNameConverter.GetItemName(attackNewsData.AttackedItem));
				actionPopup.SetIcon(IconActionPopup.ActionPopupIconType.Cannon);
				break;
			case AttackResult.DamagedItem:
				messageText = string.Format(PirateKingStrings.ActionPopup.JustActionedYouFormat, playerName, actionedString, Damaged,
					IslandItemNameConverter.GetItemName(attackNewsData.AttackedItem));
				actionPopup.SetIcon(IconActionPopup.ActionPopupIconType.Cannon);
				break;
		}
		SetMessageText(messageText);
		StartCoroutine(Show(time));
		// Stored after Show returns; a timed hide can only fire later, so the callback is in place
		// by then.
		_onPopupClosed = callback;
	}

	/// <summary>
	/// The same flow as ShowAttackedBy for a theft, with the skull icon and the colored amount.
	/// </summary>
	public void ShowRobbedBy(string playerName, int stolenAmount, float time, Action callback = null)
	{
		if (Visible)
		{
			_queuedMessages.Enqueue(new ActionQueue(ActionQueue.ActionQueueType.StolenBy, playerName, stolenAmount, time, callback));
			if (_isFinishedIslandVisible)
			{
				Hide();
			}
			return;
		}

		var moneyAmount = ColorizeMoneyText(stolenAmount, COLOR_YELLOW);
		playerName = ColorizeText(playerName, COLOR_CYAN);

		var actionPopup = (IconActionPopup)CreateActionPopup(ActionPopupType.Icon);
		var popupText = string.Format(PirateKingStrings.ActionPopup.JustStoleFromYouFormat, playerName, moneyAmount);
		SetMessageText(popupText);
		actionPopup.SetIcon(IconActionPopup.ActionPopupIconType.Skull);
		StartCoroutine(Show(time));
		_onPopupClosed = callback;
	}

	/// <summary>
	/// Must be run as a coroutine. The flag is set first. If the manager was inactive, it waits for
	/// the end of a frame after activating it. It then shows with time, where 0 keeps the popup up,
	/// and finally shows the navigation buttons.
	/// </summary>
	public IEnumerator ShowFinishedLastIsland(float time = 0, Action callback = null)
	{
		_isFinishedIslandVisible = true;

		var newWord = ColorizeText(PirateKingStrings.SimpleWords.NewUpperCase, COLOR_YELLOW);
		var saying = string.Format(PirateKingStrings.ActionPopup.NewIslandsComingSoonFormat, newWord);
		var actionPopup = (FinishedIslandActionPopup)CreateActionPopup(ActionPopupType.FinishedIsland);
		actionPopup.SetMainText(saying);
		actionPopup.SetSecondaryText(PirateKingStrings.ActionPopup.CanKeepPlayingIsland);

		
		_onPopupClosed = callback;
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			yield return new WaitForEndOfFrame();
		}
		yield return StartCoroutine(Show(time));

		GUIManager.Instance.ShowNavigationButtons();
	}

	/// <summary>
	/// Closing normally goes through the popup's Closed event into OnHideComplete. With no popup,
	/// OnHideComplete runs directly, so the callback and queue are still handled.
	/// </summary>
	public void Hide()
	{
		if (_currPopup != null)
		{
			_currPopup.Hide();
		}
		else
		{
			OnHideComplete();
		}
	}

	private void ReopenFinishedLastIsland()
	{
		//popup is already visible
		//or we are not in main game mode
		//or main transition is active
		//or the main menu view is already open
		//or the finished last island popup wasn't shown yet
		var slideValue = JellyServiceLocator.MainMenuInterface.CurrentDraggableSlideProgress;
		if (_isFinishedIslandVisible || TransitionManager.Instance.CurrentState != TransitionManager.TransitionState.MyIslandView
		    || TransitionManager.Instance.IsTransitioning || slideValue > 0 || !IslandManager.Instance.DidFinishMaxIsland)
		{
			return;
		}
		// Unity can only start a coroutine on an active object, so the manager is activated first.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		StartCoroutine(ShowFinishedLastIsland());
	}

	private void SetMessageText(string wantedText)
	{
		_currPopup.SetMainText(wantedText);
	}

	/// <summary>
	/// Replaces _currPopup without closing any existing one, and hooks the new popup's Closed
	/// event. The Show methods reach this only after their Visible check.
	/// </summary>
	private AbstractActionPopup CreateActionPopup(ActionPopupType popupType)
	{
		switch (popupType)
		{
			case ActionPopupType.Button:
				_currPopup = InstantiateActionPopupPrefab(_buttonActionPopupPrefab);
				break;
			case ActionPopupType.AttackDone:
				_currPopup = InstantiateActionPopupPrefab(_attackDoneActionPopup);
				break;
			case ActionPopupType.FinishedIsland:
				_currPopup = InstantiateActionPopupPrefab(_finishedIlIslandActionPopupPrefab);
				break;
			case ActionPopupType.Icon:
				_currPopup = InstantiateActionPopupPrefab(_iconActionPopupPrefab);
				break;
			case ActionPopupType.RvSteal:
				_currPopup = Instantiate(_rvStealPopupPrefab);
				break;
			case ActionPopupType.FriendRequestSent:
				_currPopup = Instantiate(_friendRequestSentPrefab);
				break;
			default:
				throw new ArgumentOutOfRangeException("popupType", popupType, null);
		}
		// Passing false keeps the prefab's local layout under the manager rather than its world
		// position.
		_currPopup.transform.SetParent(transform, false);
		_currPopup.Closed += OnPopupClosed;
		return _currPopup;
	}

	private AbstractActionPopup InstantiateActionPopupPrefab(AbstractActionPopup actionPopupPrefab)
	{
		return Instantiate(actionPopupPrefab, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Unhooks and clears the popup before OnHideComplete, so Visible is false while the callback
	/// and queued requests run.
	/// </summary>
	private void OnPopupClosed()
	{
		_currPopup.Closed -= OnPopupClosed;
		_currPopup = null;
		OnHideComplete();
	}

	/// <summary>
	/// Drops any stored callback and removes the back-press handler added by Init.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		_onPopupClosed = null;
		JellyServiceLocator.AndroidInput.OnCloseMenu -= GotCloseEvent;
	}

	private enum ActionPopupType
	{
		Button,
		FinishedIsland,
		Icon,
		RvSteal,
		FriendRequestSent,
		AttackDone,
	}
}
