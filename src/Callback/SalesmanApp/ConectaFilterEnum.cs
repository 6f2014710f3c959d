/*
 * Byte-backed filter keys numbered one to ten; zero names no member, so a default value matches
 * none.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum ConectaFilterEnum : byte
    {
        Customer = 1,
        PotentialCustomer = 2,
        Date = 3,
        QtySales = 4,
        SalesTotal = 5,
        SaleConversionByApp = 6,
        ConversionRate = 7,
        AverageTicket = 8,
        PA = 9,
        AveragePrice = 10
    }
}
