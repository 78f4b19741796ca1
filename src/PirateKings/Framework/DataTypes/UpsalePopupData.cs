namespace PirateKings.Framework.DataTypes
{
    /// <summary>
    /// The product the player chose, the bigger one offered instead and the item bought with it.
    /// </summary>
    public class UpsalePopupData : PopupData
    {
        public UpsalePopupData(ShopProduct originalProduct, ShopProduct upsaleProduct, PremiumItem upsaleItem)
        {
            OriginalProduct = originalProduct;
            UpsaleProduct = upsaleProduct;
            UpsaleItem = upsaleItem;
        }

        public ShopProduct OriginalProduct { get; private set; }
        public ShopProduct UpsaleProduct { get; private set; }
        public PremiumItem UpsaleItem { get; private set; }
    }
}
