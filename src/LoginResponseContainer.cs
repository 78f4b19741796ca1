// The answer of the last login, kept for the whole session.
public static class LoginResponseContainer
{
    public static LoginResponse LoginResponse { get; set; }
    public static bool IsPromotionalQueued { get; set; }
}
