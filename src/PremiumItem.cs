// A store item offered on its own (e.g. by a promo popup).
public class PremiumItem
{
    public string ID { get; set; }
    public InAppType Type { get; set; }
    public int Amount { get; set; }
    public string SaleType { get; set; }
}
