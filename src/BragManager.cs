using System;
using System.Collections.Generic;
using FacebookStandIn;

// Brags to another player by posting on their Facebook feed.
public static class BragManager
{
    public enum BragType
    {
        Steal,
        Damage,
        Destroy,
        AttackShield
    }

    // The message per brag; {0} is the brag's parameter (the stolen amount or the item hit).
    private static readonly Dictionary<BragType, string> Messages = new Dictionary<BragType, string>
    {
        { BragType.Steal, "I just stole {0} coins from you! Come and get them back!" },
        { BragType.Damage, "I just damaged your {0}! Come and take revenge!" },
        { BragType.Destroy, "I just destroyed your {0}! Come and take revenge!" },
        { BragType.AttackShield, "Your shield blocked my attack this time. I'll be back!" }
    };

    public static bool IsBraggingInitiated { get; set; }

    // Calls back (didSucceed, postId, reason) on a later frame, once the post is answered.
    public static void Brag(string facebookId, BragType type, string parameter, Action<bool, string, string> callback)
    {
        string postId = Facebook.PostMessage(facebookId, string.Format(Messages[type], parameter));
        string reason = Facebook.PostFailure;
        JellyServiceLocator.CoroutineService.WaitFor(() => callback(postId != null, postId, reason), 0f);
    }
}
