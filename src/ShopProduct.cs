/// <summary>
/// A product's id and currency code, both settable strings.
/// </summary>
public class ShopProduct
{
    public string ID { get; set; }
    public string CurrencyCode { get; set; }
}
