using System;

namespace PirateKings.JellyTools.Extensions
{
    // `using JellyTools.Extensions;` inside `namespace PirateKings...` blocks names this namespace.
    public static class DelegateExtensions
    {
        public static void SafeInvoke(this Action action)
        {
            global::JellyTools.Extensions.DelegateExtensions.SafeInvoke(action);
        }
    }
}
