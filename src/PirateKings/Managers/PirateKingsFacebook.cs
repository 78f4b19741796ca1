/*
 * Reads the signed-in player's first name from Facebook.SignedIn and holds a default profile
 * texture.
 */
using FacebookStandIn;
using UnityEngine;

namespace PirateKings.Managers
{
    public class PirateKingsFacebook
    {
        // The signed-in player's first name; null while signed out.
        public string FirstName
        {
            get { return Facebook.SignedIn == null ? null : Facebook.SignedIn.FirstName; }
        }

        /// <summary>
        /// Null until SetFacebookDefaultProfileTexture is called; each later call replaces it.
        /// </summary>
        public Texture2D DefaultProfileTexture { get; private set; }

        public void SetFacebookDefaultProfileTexture(Texture2D texture)
        {
            DefaultProfileTexture = texture;
        }
    }
}
