namespace OpenCity.Shop
{
    /// <summary>
    /// Something the shop sells for dollars or VC.
    /// </summary>
    public class ShopProduct
    {
        public string ID;
        public int PriceDollars;
        public int PriceVC;
    }
}
