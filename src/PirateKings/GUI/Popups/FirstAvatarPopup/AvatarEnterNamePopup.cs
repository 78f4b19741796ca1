/*
 * Runs the first-login name and avatar step. Show decides whether the player must type a name,
 * which is required only without a Facebook connection, and loads the two avatar choices. Skip
 * sends the login name, or a default when that is empty, and closes once it is accepted. Save
 * sends the typed or login name, then the chosen avatar, and closes when the avatar call returns
 * without a server error. Both buttons stay disabled while a request is out, and a rejected name
 * shows an error for three seconds.
 */
using JellyTools.Extensions;
using JellyTools.Logs;

namespace PirateKings.GUI.Popups.FirstAvatarPopup
{
	using PirateKings.Game.MyPirateAvatar.Inventory;
	using Base;
	using UI.Elements.Enter_Pirate_Name;
	using UnityEngine;
	using UnityEngine.UI;

	public class AvatarEnterNamePopup : AbstractPopup
	{
		private const int MIN_NAME_LENGTH = 3;
		private const string DEFAULT_USER_NAME = "Herpa Derp";
		[SerializeField] private string _leftAvatarId = "1_common_pirate_avatar";
		[SerializeField] private string _rightAvatarId = "2_common_pirate_avatar";
		[SerializeField] private EnterPirateName _enterPirateName = null;
		[SerializeField] private FirstAvatarButtonController _firstAvatarButtonController = null;
		[SerializeField] private Text _errorTxtBox = null;
		[SerializeField] private Button _saveBtn = null;
		[SerializeField] private Button _skipBtn = null;
		[SerializeField] private GameObject _disabledSaveBtn = null;
		[SerializeField] private TMPro.TextMeshProUGUI _validNameText = null;
		[SerializeField] private GameObject _showCurrentUserNameContainer = null;
		[SerializeField] private GameObject _enterUserNameContainer = null;
		[SerializeField, Tooltip("The color of the error message to display when invalid name has been entered")]
		private Color _errorMessageColor;

		private bool _savedDefaultName = false;
		private bool _isSkipped = false;
		private string _newPlayersName = null;
		private string _randomName = null;
		private bool _isSendingData = false;
		private Color _initialErrorTxtColor;
		private bool _isNameSelectionRequired;

		/// <summary>
		/// Setting this turns both buttons off while a request is pending and back on when it is
		/// cleared.
		/// </summary>
		private bool IsSendingData
		{
			get { return _isSendingData; }
			set
			{
				_isSendingData = value;
				_saveBtn.interactable = !_isSendingData;
				_skipBtn.interactable = !_isSendingData;
			}
		}

		public override void Show(object data)
		{
			// A Facebook account brings its name, so only the others have to enter one.
			_isNameSelectionRequired = !LoginResponseContainer.LoginResponse.IsConnectedToFacebook;
			_randomName = LoginResponseContainer.LoginResponse.PlayerMetaData.Name;
			_validNameText.text = _randomName;
			_showCurrentUserNameContainer.SetActive(!_isNameSelectionRequired);
			_enterUserNameContainer.SetActive(_isNameSelectionRequired);
			// Kept so HideError can restore the rule text's first color after an error.
			_initialErrorTxtColor = _errorTxtBox.color;
			_errorTxtBox.text = PirateKingStrings.ChangeName.NameRules;
			_errorTxtBox.gameObject.SetActive(_isNameSelectionRequired);
			_firstAvatarButtonController.Init(_leftAvatarId, _rightAvatarId);
		}

		/// <summary>
		/// Re-enables the buttons; any result other than a server update error ends the step.
		/// </summary>
		private void OnPlayerAvatarSet(PirateAvatarsInventoryCallResultType resultType)
		{
			IsSendingData = false;
			if (resultType != PirateAvatarsInventoryCallResultType.ErrorUpdatingPlayerAvatarOnServer)
			{
				InnerClose();
			}
		}

		private void TraceLogPlayerInfoSending()
		{
			JellyServiceLocator.TraceLogManager.WriteEntry(string.Format("Sending player info: name: {0}, avatar: {1}, skipped: {2}",
				_newPlayersName, _firstAvatarButtonController.SelectedAvatarId, _isSkipped), "Main");
		}

		/// <summary>
		/// Shared by both buttons. A connection failure only re-enables the buttons, and a rejected
		/// name shows the error and clears the field. An accepted name is written to the game,
		/// login data and GUI only when the player typed it, and spins are taken from the reply.
		/// </summary>
		private void OnFinishedNameChange(EnterNameResponse enterNameResponse)
		{
			if (enterNameResponse.IsConnectionFailure)
			{
				IsSendingData = false;
				return;
			}

			if (!enterNameResponse.IsValid)
			{
				ShowErrorMessage(enterNameResponse.ErrorCode);
				_enterPirateName.ResetName();
				IsSendingData = false;
				return;
			}
			if (_isNameSelectionRequired)
			{
				GameManager.Instance.PlayerMetadata.Name = _newPlayersName;
				LoginResponseContainer.LoginResponse.PlayerMetaData.Name = _newPlayersName;
				GUIManager.Instance.UpdatePlayerName(_newPlayersName);
			}
			GameManager.Instance.Spins = enterNameResponse.PlayerState.Spins;
			SpinBar.Instance.ShowNextSpinTimer(enterNameResponse.PlayerState.Spins);
			if (!LoginResponseContainer.LoginResponse.IsConnectedToFacebook)
			{
				SaveManager.RegularUserName = _newPlayersName;
			}
			SaveManager.LastPlayerName = _newPlayersName;

			// Only the skip path closes here. The save path waits for the avatar reply, which
			// keeps the buttons disabled until then.
			if (_isSkipped)
			{
				InnerClose();
			}
		}

		private void InnerClose()
		{
			// Tells the tutorial whether a name was entered, skipped or defaulted, and marks the
			// step done for this login key before closing.
			TutorialManager.Instance.OnEnterName(!_isSkipped, _isSkipped, _savedDefaultName);
			SaveManager.SetIsEnterNameTutorialDone(LoginResponseContainer.LoginResponse.Key, true);
			Close();
		}

		private void ShowErrorMessage(ErrorCodeType errorCode)
		{
			_errorTxtBox.gameObject.SetActive(true);

			string errorTxt;
			// Any unlisted code falls back to the generic update-problem text.
			switch (errorCode)
			{
				case ErrorCodeType.InvalidRequest:
					errorTxt = PirateKingStrings.ChangeName.ProblemWithUpdatingName;
					break;
				case ErrorCodeType.NameAlreadyInUse:
					errorTxt = PirateKingStrings.ChangeName.NameAlreadyExists;
					break;
				case ErrorCodeType.NameContainsSwearWord:
					errorTxt = PirateKingStrings.ChangeName.SwearFilter;
					break;
				default:
					errorTxt = PirateKingStrings.ChangeName.ProblemWithUpdatingName;
					break;
			}
			_errorTxtBox.text = errorTxt;
			_errorTxtBox.color = _errorMessageColor;
			// Schedules HideError after 3 seconds.
			this.Invoke(HideError, 3);
		}

		/// <summary>
		/// Players who type a name get the rules back in their first color; others lose the box
		/// again.
		/// </summary>
		private void HideError()
		{
			if (_isNameSelectionRequired)
			{
				_errorTxtBox.text = PirateKingStrings.ChangeName.NameRules;
				_errorTxtBox.color = _initialErrorTxtColor;
				return;
			}
			_errorTxtBox.gameObject.SetActive(false);
		}

		public void ButtonGuiSkip()
		{
			_isSkipped = true;
			// A null or empty login name sends the default name and flags it for the tutorial.
			_savedDefaultName = string.IsNullOrEmpty(_randomName);
			_newPlayersName = _savedDefaultName ? DEFAULT_USER_NAME : _randomName;
			IsSendingData = true;
			TraceLogPlayerInfoSending();
			JellyServiceLocator.CkmClient.EnterName(_newPlayersName, OnFinishedNameChange);
		}

		/// <summary>
		/// The save button: a valid name (the shown one for a Facebook player) is followed by the
		/// chosen avatar, whose answer closes the popup.
		/// </summary>
		public void ButtonGuiSave()
		{
			// A typed name that is too short, such as two letters, is ignored with no message.
			// Facebook players skip this check.
			if (_isNameSelectionRequired && _enterPirateName.Name.Length < MIN_NAME_LENGTH)
			{
				return;
			}
			_isSkipped = false;
			_newPlayersName = _isNameSelectionRequired ? _enterPirateName.Name : _randomName;
			IsSendingData = true;
			TraceLogPlayerInfoSending();
			JellyServiceLocator.CkmClient.EnterName(_newPlayersName, response =>
			{
				OnFinishedNameChange(response);
				if (response.IsValid)
				{
					JellyServiceLocator.PirateAvatarsInventory.SetPlayerAvatar(_firstAvatarButtonController.SelectedAvatarId, OnPlayerAvatarSet);
				}
			});
		}
	}
}
