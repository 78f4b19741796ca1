using System;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// Base of the popup views; the popup's mediator closes it when CloseClicked is raised.
    /// </summary>
    public class BasePopupView : View
    {
        public event Action CloseClicked;

        protected void ReportCloseClicked()
        {
            CloseClicked.SafeInvoke();
        }
    }
}
