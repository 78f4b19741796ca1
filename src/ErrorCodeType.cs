/// <summary>
/// Error kinds the game tells apart, from None to failed purchases and rejected names.
/// </summary>
public enum ErrorCodeType
{
    None,
    InvalidRequest,
    SessionExpired,
    OutOfSpins,
    PurchaseCancelled,
    PurchaseFailed,
    NameAlreadyInUse,
    NameContainsSwearWord
}
