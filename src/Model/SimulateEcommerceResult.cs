namespace Galritec.Model
{
    public class SimulateEcommerceResult : GalritecApiResult
    {
    }
}
