// Stand-in for Facebook: the signed-in profile, profile pictures by Facebook id (none unless a test
// adds one) and posting to a feed (recorded; a post succeeds unless a test sets PostFailure).
using System.Collections.Generic;
using UnityEngine;

namespace FacebookStandIn
{
    public static class Facebook
    {
        public class Profile
        {
            public string FirstName;
        }

        public class Post
        {
            public string To;
            public string Message;
            public string PostId;
        }

        // The signed-in player's profile; null while signed out.
        public static Profile SignedIn;

        public static readonly Dictionary<string, Sprite> ProfilePictures = new Dictionary<string, Sprite>();

        public static readonly List<Post> Posts = new List<Post>();

        // The reason every post fails with; null: posts succeed.
        public static string PostFailure;

        public static void Reset()
        {
            SignedIn = null;
            ProfilePictures.Clear();
            Posts.Clear();
            PostFailure = null;
        }

        public static Sprite GetProfilePicture(string facebookId)
        {
            Sprite picture;
            ProfilePictures.TryGetValue(facebookId, out picture);
            return picture;
        }

        // Posts the message to the feed of the given Facebook id (null: the player's own) and
        // answers the new post's id, or null when posting fails.
        public static string PostMessage(string to, string message)
        {
            string postId = PostFailure == null ? "post_" + (Posts.Count + 1) : null;
            Posts.Add(new Post { To = to, Message = message, PostId = postId });
            return postId;
        }
    }
}
