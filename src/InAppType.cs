/// <summary>
/// Kinds of in-app purchase: cash, spins or a special offer bundle.
/// </summary>
public enum InAppType
{
    Cash,
    Spins,
    SpecialOfferBundle
}
