/*
 * The two currencies a price can be paid in: dollars and VC.
 */
namespace OpenCity.Shop
{
    public enum CurrencyType
    {
        Dollars,
        VC
    }
}
