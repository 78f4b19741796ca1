using System.Collections.Generic;

// The player's friends, as the login answer lists them.
public class FriendsManager
{
    public List<SimplePlayer> Friends
    {
        get { return LoginResponseContainer.LoginResponse.Friends; }
    }
}
