using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// Base of the popup mediators: takes the popup's data from the popup manager when the view
    /// registers, answers the manager's close requests for this popup and closes through it.
    /// </summary>
    public class BasePopupMediator<T> : Mediator where T : PopupData
    {
        [Inject]
        public IPopupManager PopupManager { get; set; }

        private BasePopupView _view;

        protected T PopupData { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // The mediator sits on its view's object.
            _view = GetComponent<BasePopupView>();
            PopupData = (T)PopupManager.GetPopupData(_view);

            PopupManager.PopupCloseRequested -= OnPopupCloseRequested;
            PopupManager.PopupCloseRequested += OnPopupCloseRequested;

            Initialize();
        }

        public override void OnRemove()
        {
            PopupManager.PopupCloseRequested -= OnPopupCloseRequested;

            base.OnRemove();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void ClosePopupRequested()
        {
            CloseView(_view);
        }

        protected void CloseView(BasePopupView view)
        {
            PopupManager.CloseView(view);
        }

        private void OnPopupCloseRequested(PopupNamesType popupName)
        {
            if (popupName == PopupData.PopupName)
            {
                ClosePopupRequested();
            }
        }
    }
}
