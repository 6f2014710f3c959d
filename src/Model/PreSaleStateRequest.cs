namespace Galritec.Model
{
    public class PreSaleStateRequest
    {
    }
}
