namespace Galritec.Model
{
    public class SearchPreSaleRequest
    {
    }
}
