using System.Collections.Generic;

// The player's settings kept on the device for the session, per login key where they belong to one
// player.
public static class SaveManager
{
    private static readonly Dictionary<string, bool> Flags = new Dictionary<string, bool>();

    public static string RegularUserName { get; set; }
    public static string LastPlayerName { get; set; }

    public static bool GetIsEnterNameTutorialDone(string loginKey)
    {
        return GetFlag("EnterNameTutorialDone_" + loginKey, false);
    }

    public static void SetIsEnterNameTutorialDone(string loginKey, bool value)
    {
        Flags["EnterNameTutorialDone_" + loginKey] = value;
    }

    // The player's own switch for the fourth-shield feature: on unless turned off.
    public static bool GetFourthShieldActiveUserCtrl()
    {
        return GetFlag("FourthShieldActiveUserCtrl", true);
    }

    public static bool GetHasShownTournamentPopup(string loginKey, string tournamentId)
    {
        return GetFlag("HasShownTournamentPopup_" + loginKey + "_" + tournamentId, false);
    }

    public static void SetHasShownTournamentPopup(string loginKey, string tournamentId, bool value)
    {
        Flags["HasShownTournamentPopup_" + loginKey + "_" + tournamentId] = value;
    }

    private static bool GetFlag(string key, bool defaultValue)
    {
        bool value;
        return Flags.TryGetValue(key, out value) ? value : defaultValue;
    }
}
