using System;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Services
{
    public interface IPopupManager
    {
        /// <summary>
        /// Raised by RequestPopupClose with the popup's name; that popup's mediator handles it.
        /// </summary>
        event Action<PopupNamesType> PopupCloseRequested;

        void ShowPopup(PopupNamesType popupName, PopupData data);

        PopupData GetPopupData(BasePopupView view);

        void RequestPopupClose(PopupNamesType popupName);

        void CloseView(BasePopupView view);

        void HideBackground();

        void ShowTextMessage(string message);
    }
}
