/*
 * A ScriptableObject asset implementing IJellyFacebookSettings, with no fields of its own.
 */
using UnityEngine;

namespace JellyTools.FacebookConnector.Utils
{
    public class JellyFacebookSettings : ScriptableObject, IJellyFacebookSettings
    {
    }
}
